using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by language, from the INI tables Tables/&lt;language&gt;.txt. A key with no line in the current
/// language's table is shown as it is.
/// </summary>
public class LanguageManager
{
    public static List<LanguageItem> languageItems = new List<LanguageItem>();
    public static string[] Languages = { "zh", "en" };
    public static int LanguageId = 0;
    private static TemplateDict<string, TxtTemplate>[] tables;

    public static string Get(string key)
    {
        if (tables == null)
        {
            tables = new TemplateDict<string, TxtTemplate>[Languages.Length];
            for (int i = 0; i < Languages.Length; i++)
            {
                int id = i;
                ResourceManager.LoadRes(ResourceDefine.TablePath + Languages[i], (args) =>
                {
                    tables[id] = new TemplateDict<string, TxtTemplate>();
                    tables[id].BuildIni((args[0] as TextAsset).text);
                    tables[id].Init();
                });
            }
        }
        var table = tables[LanguageId];
        if (table != null && table.HasTemplate(key))
        {
            return table.GetTemplate(key).Value;
        }
        return key;
    }
}
