/*
 * Finds the system-configured proxy for a target URL and builds WebProxy or HttpClient objects for
 * it. They authenticate with either the process's default credentials or a username and password
 * kept in the Windows Credential Manager under a fixed target name. The static
 * UseDefaultCredentials flag is shared state: CheckProxyIfNeedAutheticationAsync sets it from
 * probe requests, and GetSystemWebProxy and GetWebProxyClient read it to choose credentials, so
 * the check should run before those builders. When stored credentials are rejected, the check
 * returns the proxy address, and ShowAutheticationPromptAsync can then collect and save new ones.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Pelbenor.ai.Core.Helpers;

public class ProxyHelper
{
    /// <summary>
    /// Starts true, so proxies built before any check use default credentials.
    /// </summary>
    public static bool UseDefaultCredentials = true;

    /// <summary>
    /// LoadCredential and SaveCredential share this target name, so credentials saved from the
    /// prompt are the ones later proxies load.
    /// </summary>
    private static string ProxyCredentialTarget = "PelbenorProxyCredential";

    public static WebProxy? GetSystemWebProxy(string targetUrl)
    {
        // The target URL must be absolute; a relative or malformed one makes the Uri constructor
        // throw.
        Uri uri = new Uri(targetUrl);
        // A returned address equal to the target is treated below as direct access with no proxy.
        Uri? proxyUri = WebRequest.GetSystemWebProxy().GetProxy(uri);

        if (proxyUri is not null && proxyUri != uri)
        {
            WebProxy proxy;
            if (UseDefaultCredentials)
            {
                proxy = new WebProxy(proxyUri.AbsoluteUri, false)
                {
                    UseDefaultCredentials = true
                };
            }
            else
            {
                // If nothing is stored, LoadCredential returns nulls, and those nulls are placed
                // in the NetworkCredential.
                var (username, password) = LoadCredential();

                // Passing false turns off local bypass, so even local addresses go through the
                // proxy.
                proxy = new WebProxy(proxyUri.AbsoluteUri, false)
                {
                    Credentials = new NetworkCredential(username, password)
                };
            }
            return proxy;
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetSystemWebProxy, but returns only the proxy address, or null for direct
    /// access.
    /// </summary>
    public static Uri? GetWebProxyUri(string targetUrl)
    {
        Uri uri = new Uri(targetUrl);
        Uri? proxyUri = WebRequest.GetSystemWebProxy().GetProxy(uri);

        if (proxyUri is not null && proxyUri != uri)
        {
            return proxyUri;
        }
        return null;
    }

    /// <summary>
    /// Returns null when no proxy applies. Otherwise the caller owns and must dispose the returned
    /// client.
    /// </summary>
    public static HttpClient? GetWebProxyClient(string targetUrl)
    {
        Uri? proxyUri = GetWebProxyUri(targetUrl);
        if (proxyUri is not null)
        {
            WebProxy proxy;
            if (UseDefaultCredentials)
            {
                proxy = new WebProxy(proxyUri.AbsoluteUri, false)
                {
                    UseDefaultCredentials = true
                };
            }
            else
            {
                var (username, password) = LoadCredential();

                proxy = new WebProxy(proxyUri.AbsoluteUri, false)
                {
                    Credentials = new NetworkCredential(username, password)
                };
            }

            var handler = new HttpClientHandler
            {
                Proxy = proxy,
                UseProxy = true
            };
            // Every request through this client times out after 30 seconds.
            var httpClient = new HttpClient(handler)
            {
                Timeout = TimeSpan.FromSeconds(30)
            };

            return httpClient;
        }
        return null;
    }

    /// <summary>
    /// Sends one GET through the proxy using default credentials. It returns false only for a 407
    /// status or an exception recognized as a 407; success and any other failure, such as a
    /// timeout, return true.
    /// </summary>
    public static async Task<bool> IsProxyCanUseDefaultCredentialsAsync(Uri proxyUri, string targetUrl)
    {
        var proxy = new WebProxy(proxyUri.AbsoluteUri, false)
        {
            UseDefaultCredentials = true
        };

        var handler = new HttpClientHandler
        {
            Proxy = proxy,
            UseProxy = true
        };
        var httpClient = new HttpClient(handler)
        {
            Timeout = TimeSpan.FromSeconds(30)
        };

        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, targetUrl);
            using var response = await httpClient.SendAsync(request);
            if (response.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            if (IsProxyAuthenticationRequiredException(ex))
            {
                return false;
            }
        }
        finally
        {
            // The client serves this single probe only. Disposing it also disposes the handler it
            // was built with.
            httpClient.Dispose();
        }
        return true;
    }

    /// <summary>
    /// Returns the proxy address both when default credentials work and when stored credentials are
    /// rejected; callers tell these apart by UseDefaultCredentials. It returns null when there is
    /// no proxy, when the stored credentials pass, or when the probe fails for a reason other than
    /// 407.
    /// </summary>
    public static async Task<string?> CheckProxyIfNeedAutheticationAsync(string targetUrl)
    {

        Uri? proxyUri = GetWebProxyUri(targetUrl);
        if (proxyUri is not null)
        {
            // Updates the shared flag, so later GetSystemWebProxy and GetWebProxyClient calls
            // attach the matching credentials.
            UseDefaultCredentials = await IsProxyCanUseDefaultCredentialsAsync(proxyUri, targetUrl);
            if (UseDefaultCredentials)
            {
                return proxyUri.AbsoluteUri;
            }

            var (username, password) = LoadCredential();

            var proxy = new WebProxy(proxyUri.AbsoluteUri, false)
            {
                Credentials = new NetworkCredential(username, password)
            };

            var handler = new HttpClientHandler
            {
                Proxy = proxy,
                UseProxy = true
            };
            var httpClient = new HttpClient(handler)
            {
                Timeout = TimeSpan.FromSeconds(30)
            };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Get, targetUrl);
                using var response = await httpClient.SendAsync(request);
                if (response.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                {
                    // The stored credentials were also rejected, so the address is returned to
                    // signal that a prompt is needed.
                    return proxyUri.AbsoluteUri;
                }
            }
            catch (Exception ex)
            {
                if (IsProxyAuthenticationRequiredException(ex))
                {
                    return proxyUri.AbsoluteUri;
                }
            }
            finally
            {
                httpClient.Dispose();
            }
        }
        return null;
    }

    /// <summary>
    /// Detects a 407 from the typed status code or from "407" appearing in the message of the
    /// exception or its direct inner exception.
    /// </summary>
    public static bool IsProxyAuthenticationRequiredException(Exception ex)
    {
        if (ex is HttpRequestException httpRequestException)
        {
            if (httpRequestException.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired ||
                httpRequestException.Message.Contains("407") ||
                (httpRequestException.InnerException?.Message.Contains("407") ?? false))
            {
                return true;
            }
        }
        else if (ex.Message.Contains("407") ||
                 (ex.InnerException?.Message.Contains("407") ?? false))
        {
            return true;
        }
        return false;
    }

    // Show the Windows authentication dialog and prompt user to enter username and password
    public static async Task<bool> ShowAutheticationPromptAsync(string caption, string message)
    {
        var (username, password) = await CredentialHelper.ShowLoginDialogAsync(caption, message);
        // Saves only when the prompt returned both values. A cancel or a failed unpack yields
        // nulls and false.
        if ((username is not null) && (password is not null))
        {
            // Save the proxy username and password to credential 
            SaveCredential(username, password);
            return true;
        }
        return false;
    }

    public static (string username, string password) LoadCredential()
    {
        // Load the proxy username and password from credential  and store them in (username, password) 
        return CredentialHelper.LoadCredential(ProxyCredentialTarget);
    }

    private static void SaveCredential(string username, string password)
    {
        // Save the proxy username and password to credential store
        CredentialHelper.SaveCredential(ProxyCredentialTarget, username, password);
    }

}
