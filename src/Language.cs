/*
 * Loads localized strings from the tab-separated "language" table into a shared Hashtable and
 * looks them up by case-insensitive key. Awake picks the language, so it must run before Load,
 * which reads the first row to find that language's column.
 */
using System.Collections;
using UnityEngine;

public class Language : MonoBehaviour
{
	public string defaultLanguage = "English";
	public bool forceDefaultLanguage;
	public string currentLanguage;
	
	public static Hashtable values;
	public static Language instance;
	
	void Awake()
	{
		instance = this;
		
		currentLanguage = defaultLanguage;
		// Unless forceDefaultLanguage is set, the system language name replaces the default.
		if(!forceDefaultLanguage)
		{
			try
			{
				currentLanguage = Application.systemLanguage.ToString();
			}
			catch{}
		}
	}
	
	public static void Load()
	{
		Table table = Tables.GetTable("language");
		if(table.text == string.Empty)
		{
			Console.Error("Language file not found");
			return;
		}
		
		if(values == null)
			values = new Hashtable();
		else
			values.Clear();
		
		int colIndex = -1;
		foreach(string line in table.lines)
		{
			string[] col = line.Split('\t');
			if(colIndex == -1)
			{
				for(int i=0; i<col.Length; i++)
				{
					if(col[i].ToUpper() == instance.currentLanguage.ToUpper())
					{
						colIndex = i;
						break;
					}
				}
				
				// When no column matches, the default language is tried. If that also fails, the
				// next line is scanned as a header again.
				if(colIndex == -1)
				{
					instance.currentLanguage = instance.defaultLanguage;
					for(int i=0; i<col.Length; i++)
					{
						if(col[i].ToUpper() == instance.currentLanguage.ToUpper())
						{
							colIndex = i;
							break;
						}
					}
				}
			}
			else
			{
				if(col.Length <= colIndex)
					continue;
				
				if(col[0] == string.Empty)
					continue;
				
				string colText = col[colIndex];
				colText = colText.Replace("<nl>", "\n");
				
				// Keys are stored upper-cased, and Hashtable.Add throws if the same key appears
				// twice.
				values.Add(col[0].ToUpper(), colText);
			}
		}
	}
	
	public static string GetValue(string key, string valueA = "")
	{
		key = key.ToUpper();
		
		if(values != null && values.ContainsKey(key))
		{
			string value = (string)values[key];
			// "<space>" gives an empty string and a blank value gives the key. %a is replaced, so
			// "Got %a coins" with valueA "5" gives "Got 5 coins". A missing key returns the
			// upper-cased key.
			if(value == "<space>")
				value = string.Empty;
			else if(value.Trim() == string.Empty)
				value = key;
			
			if(valueA != string.Empty)
				value = value.Replace("%a", valueA);
			
			return value;
		}
		else
		{
			return key;
		}
	}
	
	public static bool ValueExists(string key)
	{
		key = key.ToUpper();
		
		if(values != null && values.ContainsKey(key))
			return true;
		
		return false;
	}
}
