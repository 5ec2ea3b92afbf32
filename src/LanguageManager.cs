/*
 * Chooses the UI language from the device system language. Spanish and Portuguese map to
 * themselves with locales es_ES and pt_BR; any other language falls back to English with en_US,
 * stored in the static locale.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    public static string locale;

    public static void SetLanguage ()
    {
        GetDeviceLang ();
    }

    private static void GetDeviceLang()
    {

        if (Application.systemLanguage.ToString () == "Spanish") {

            Localization.language = "Spanish";

            locale = "es_ES";

        } else if (Application.systemLanguage.ToString () == "Portuguese") {

            Localization.language = "Portuguese";

            locale = "pt_BR";
            
        } else {

            Localization.language = "English";

            locale = "en_US";
        }
    }
}
