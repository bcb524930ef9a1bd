/*
 * Builds collection names from format templates that are looked up in StringResources by number. A
 * user, product or activation id is inserted with String.Format, except in one method, which
 * returns its template text unchanged.
 */
using System;

namespace ObroZa.Database;

public class CollectionNameHelper
{
    public static string GetProductsCollectionByUserId(int userId)
    {
        return String.Format(StringResources.GetString(54917), userId);
    }

    public static string GetProductRetrieveCollectionByProductId(int productId)
    {
        return String.Format(StringResources.GetString(55031), productId);
    }

    public static string GetModulesCollectionByProductId(int productId)
    {
        return String.Format(StringResources.GetString(55011), productId);
    }

    public static string GetContentsCollectionByProductId(int productId)
    {
        return String.Format(StringResources.GetString(54999), productId);
    }

    /// <summary>
    /// The resource text is returned as it is, with no id inserted. Every caller therefore gets the
    /// same name.
    /// </summary>
    public static string GetContentsCollectionByDownloadStatus()
    {
        return StringResources.GetString(54986);
    }

    /// <summary>
    /// The parameter is a long, while AnalyticsLog21.ActivationId is an int. That int widens
    /// implicitly, so it can be passed straight in.
    /// </summary>
    public static string GetAnalyticsLogCollectionByActivationId(long activationId)
    {
        return String.Format(StringResources.GetString(54840), activationId);
    }

    public static string GetAnalyticsDetailsCollectionByActivationId(long activationId)
    {
        return String.Format(StringResources.GetString(54827), activationId);
    }

    public static string GetAnalyticsCollectionByActivationId(long activationId)
    {
        return String.Format(StringResources.GetString(54806), activationId);
    }
}
