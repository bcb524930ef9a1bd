using System.Threading.Tasks;
using Microsoft.Web.WebView2.Wpf;

namespace ObroZa.WPF.CustomRenderers
{
    public static class WebView2Extensions
    {
        /// <summary>
        /// Calls a function of the loaded page, its arguments written into the call as they are given (JavaScript
        /// expressions): ("setLogedOutState", "false") runs setLogedOutState(false). Gives back the result as JSON.
        /// </summary>
        public static Task<string> ExecuteScriptFunctionAsync(this WebView2 webView, string functionName, params string[] parameters)
        {
            return webView.ExecuteScriptAsync($"{functionName}({string.Join(",", parameters)})");
        }
    }
}
