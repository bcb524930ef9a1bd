/*
 * Builds the connection string for the local database file. It picks a data folder by comparing
 * the Xamarin.Forms runtime platform with names from StringResources. It then joins a file name
 * formatted from two resources onto that folder and wraps the resulting path in a formatted
 * connection template.
 */
using System;

namespace ObroZa.Database;

public class DbHelpers
{
    public static string GetConnectionString()
    {
        // When the platform matches none of the names, this stays empty. Path.Combine then returns
        // the file name alone, which is resolved relative to the current working directory.
        string appDataDirectory = "";

        string platform = Xamarin.Forms.Device.RuntimePlatform;

        if (platform == StringResources.GetString(54788) ||
            platform == StringResources.GetString(54784) ||
            platform == StringResources.GetString(54904))
        {
            appDataDirectory = Xamarin.Essentials.FileSystem.AppDataDirectory;
        }
        else if (platform == StringResources.GetString(54902))
        {
            appDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        string localDbpath = System.IO.Path.Combine(appDataDirectory, string.Format(StringResources.GetString(54898), StringResources.GetString(54891)));

        string conn = string.Format(StringResources.GetString(54882), localDbpath);

        return conn;
    }
}
