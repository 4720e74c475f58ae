/*
 * Localization document asset holding a list of categories, each with its texts, filled by onParse
 * from sheet JSON or by the CSV importer. Every lookup walks the categories in list order, and
 * they differ only in how they match. IDs compare exactly, getByName and getSingleByName match a
 * case-insensitive name prefix, and getByNameInCategory needs an exact category name plus a
 * case-insensitive exact text name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace ZalvaTor
{
	[CreateAssetMenu(fileName = "Document", menuName = "EngineAssets/Sheets/DocumentLocalization")]
	public class GoogleSheetDocumentLocalization : GoogleSheetDocument
	{
		public DataParser<DataLocalizationByCategory> parser = new DataParser<DataLocalizationByCategory>();
		public DataSerializer<DataLocalizationByCategory> serializer = new DataSerializer<DataLocalizationByCategory>();
		[Header ("Categories")]
		public List<DataLocalizationByCategory> datas;

		public override void onParse(string rawJson)
		{
			parser.parse(SheetsHelper.convertRawJsonToAppropriateTypes(rawJson, this.name + " arr"));
			// Copying into a new List means that adding or removing entries in datas leaves the
			// parser's container unchanged.
			datas = new List<DataLocalizationByCategory>(parser.dataContainer);
		}

		/// <summary>
		/// Gathers matches from every category in category order, and returns an empty list rather
		/// than null when nothing matches.
		/// </summary>
		public List<DataLocalizationText> getByID(int id)
		{
			List<DataLocalizationText> texts = new List<DataLocalizationText>();
			foreach ( DataLocalizationByCategory category in datas)
			{
				List<DataLocalizationText> textsToAdd = category.texts.FindAll(x => x.ID() == id);

				if (textsToAdd != null && textsToAdd.Count > 0)
					texts.AddRange(textsToAdd);
			}
			return texts;
		}

		/// <summary>
		/// Returns the first match in category order, or null.
		/// </summary>
		public DataLocalizationText getSingleByID(int id)
		{
			List<DataLocalizationText> texts = new List<DataLocalizationText>();
			foreach (DataLocalizationByCategory category in datas)
			{
				texts = category.texts.FindAll(x => x.ID() == id);

				if (texts != null && texts.Count > 0)
					return texts[0];
			}
			return null;
		}

		public DataLocalizationText getByNameInCategory(string name_, string category_)
		{
			DataLocalizationByCategory category = getCategory(category_);
			if (category == null)
				return null;

			string nameLowercase = name_.ToLower();

			for (int i = 0; i < category.texts.Count; i++)
			{
				if (category.texts[i].name.ToLower().Equals(nameLowercase))
					return category.texts[i];
			}

			return null;
		}

		/// <summary>
		/// Uses an exact, case-sensitive comparison, and the first category with that name wins.
		/// </summary>
		private DataLocalizationByCategory getCategory(string category)
		{
			foreach (DataLocalizationByCategory category1 in datas)
			{
				if (category1.name == category)
					return category1;
			}
			return null;
		}

		public int getCategoryIndex(string categoryName)
		{
			for (int i = 0; i < datas.Count; i++)
			{
				if (datas[i].name == categoryName)
					return i;
			}
			// Returns 0 when the name is absent, which cannot be told apart from a match on the
			// first category.
			return 0;
		}
		/// <summary>
		/// Uses an exact, case-sensitive name match and also returns 0 when the name is absent.
		/// categoryIndex must lie within datas.
		/// </summary>
		public int getNameFromCategory(int categoryIndex, string name)
		{
			DataLocalizationByCategory categoryTemp = datas[categoryIndex];
			for (int i = 0; i < categoryTemp.texts.Count; i++)
			{
				if (categoryTemp.texts[i].name == name)
					return i;
			}
			return 0;
		}

		public List<DataLocalizationText> getByName(string name_)
		{
			List<DataLocalizationText> texts = new List<DataLocalizationText>();
			foreach (DataLocalizationByCategory category in datas)
			{
				// This is a prefix match, so searching "men" finds both "Menu" and "MenuBack", and
				// an empty search string matches every text.
				List<DataLocalizationText> textsToAdd = category.texts.FindAll(x => x.name.ToLower().StartsWith(name_.ToLower()));

				if (textsToAdd != null && textsToAdd.Count > 0)
					texts.AddRange(textsToAdd);
			}

			return texts;
		}

		public DataLocalizationText getSingleByName(string name_)
		{
			List<DataLocalizationText> texts = new List<DataLocalizationText>();
			foreach (DataLocalizationByCategory category in datas)
			{
				texts = category.texts.FindAll(x => x.name.ToLower().StartsWith(name_.ToLower()));

				if (texts != null && texts.Count > 0)
					return texts[0];
			}
			return null;
		}

		/// <summary>
		/// Returns the name of the first category holding the ID, or an empty string.
		/// </summary>
		public string getCategoryFor(int id_)
		{
			List<DataLocalizationText> texts = new List<DataLocalizationText>();
			foreach (DataLocalizationByCategory category in datas)
			{
				texts = category.texts.FindAll(x => x.ID() == id_);

				if (texts != null && texts.Count > 0)
					return category.name;
			}
			return "";
		}
		public override List<string> onSerialize()
		{
			return null;
		}
	}

}
