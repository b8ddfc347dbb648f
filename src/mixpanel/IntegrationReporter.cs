/*
 * Sends one Mixpanel integration event per component. Update waits until token is set, then
 * disables the component so only one request goes out. The request is a track URL whose data
 * parameter is Base64-encoded JSON that carries token as distinct_id. If the request fails,
 * WaitForRequest re-enables the component, so the next Update tries again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;

namespace mixpanel
{
    /// <summary>
    /// Sends a one-time integration event to Mixpanel.
    /// </summary>
    internal class IntegrationReporter : MonoBehaviour
    {

        public string token;

        void Update()
        {
            if (token == null || token.Length == 0)
            {
                return;
            }
            enabled = false;

            string url = BuildRequestURL();
            WWW request = new WWW(url);
            StartCoroutine(WaitForRequest(request));
        }

        string BuildRequestURL()
        {
            string json = "{\"event\":\"Integration\",\"properties\":{\"token\":\"YOUR_MIXPANEL_TOKEN\",\"mp_lib\":\"unity\",\"distinct_id\":\"" + token + "\"}}";
            byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(json);
            string encoded = System.Convert.ToBase64String(jsonBytes);
            return "https://api.mixpanel.com/track/?data=" + encoded;
        }

        IEnumerator<WWW> WaitForRequest(WWW request)
        {
            yield return request;

            if (request.error != null)
            {
                enabled = true;
            }
        }
    }

}
