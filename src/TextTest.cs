/*
 * On start, passes the subscription notice to LanguageManager.Get, logs the result at error level,
 * and shows it in the assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTest : MonoBehaviour
{
    public string s;

    /// <summary>
    /// Must be assigned before Start runs, since Start writes to it without a check.
    /// </summary>
    public Text text;

    void Start()
    {
        s =
                    LanguageManager.Get(
                                        "Pixel Coloring offers three different methods of subscription:\n1) 3-day Trial, then $7.99/week \n2) $18.99/month\n3) $69.99/year\nThe cost will be actually converted into local currency\nPayment will be charged to iTunes Account at\nconfirmation of purchase\nSubscription automatically renews unless auto-renew is turned off at least 24-hours before the end of the current period\nAccount will be charged for renewal within 24-hours prior to the end of the current period, and identify the cost of the renewal\nSubscriptions may be managed by the user and auto-renewal may be turned off by going to the user's Account Settings after purchase\nAny unused portion of a free trial period, if offered, will be forfeited when the user purchases a subscription to that publication, where applicable");
        Debug.LogError(s);
        // Turns two-character backslash-n sequences in the returned string into real line breaks;
        // the literal itself already holds real newlines.
        text.text = s.Replace("\\n", "\n");
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
