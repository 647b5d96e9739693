/*
 * Converts values that are already decoded into nested Dictionary<string,object> and List<object>
 * trees into typed records, with one group of methods per record shape. For each shape, a private
 * _Core method copies named keys into fields through the shared ParseInt, ParseFloat, ParseLong,
 * ParseString and ParseStruct readers. The public wrappers look up stName in a parent dictionary,
 * build fresh containers sized from list counts, create each element and pass it to _Core by
 * reference. There are single-record, array and jagged-array wrappers, plus an id-keyed dictionary
 * wrapper for SvCrewUniqueData. When stName is missing, the wrapper appends "convert error " plus
 * the key to the StringBuilder that every call in the chain shares, and leaves the target as it
 * was.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public partial class ServerResponseParseHelper
{
#region ParseStructArray
	/// <summary>
	/// Reads the list under stName and replaces target with a new array of the same length. For
	/// example, a list of three dictionaries gives a three-element array filled at indices 0, 1 and
	/// 2 in list order. An empty list gives a zero-length array, not null.
	/// </summary>
	public static void ParseStructArray_SvResourceCpRateData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvResourceCpRateData[] target,
		ref StringBuilder stringBuilder
	)
	{
		// ContainsKey only tests that the key is present, not the shape of its value. A key that
		// is present but holds null passes this test: the cast then yields null, and list.Count
		// throws NullReferenceException.
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// The array is sized from list.Count before the loop, and i supplies the slot index
			// that foreach does not give. i must advance exactly once per element, or elements
			// land in the wrong slot or run past the end.
			target = new SvResourceCpRateData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				// Each slot gets a new instance before _Core runs, so _Core only fills fields and
				// never allocates the element itself.
				target[i] = new SvResourceCpRateData();
				// Every list element must be a Dictionary<string,object>; any other value throws
				// InvalidCastException. At that point target has already been replaced by the new,
				// partly filled array, and the caller sees it through the ref parameter.
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvResourceCpRateData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			// Only the missing key is recorded here. Target keeps whatever array it held on entry,
			// which may be null.
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Builds a jagged array from a list of lists. The outer length comes from the outer list, and
	/// each row is sized from its own inner list. For example, [[a,b],[]] gives target.Length 2,
	/// target[0].Length 2 and target[1].Length 0.
	/// </summary>
	public static void ParseStructArrayArray_SvResourceCpRateData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvResourceCpRateData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvResourceCpRateData[list.Count][];
			int i=0;
			// The typed foreach casts each outer element to List<object>. A non-list element
			// throws InvalidCastException; a null element passes the cast but then fails at
			// list01.Count.
			foreach (List<object> list01 in list)
			{
				// Rows are allocated one at a time inside the loop, so rows built before a failing
				// row stay in target.
				target[i] = new SvResourceCpRateData[list01.Count];
				// j restarts at zero for every row, while i advances once per finished row. Mixing
				// up the two counters would write elements into the wrong row or column.
				int j=0;
				foreach (object item in list01)
				{
					// As in the flat array reader, the element is created in its slot first and
					// then filled in place by _Core through the ref to target[i][j].
					target[i][j] = new SvResourceCpRateData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvResourceCpRateData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Takes the record's own dictionary rather than the parent, and fills the pair from the string
	/// under "key" and the float under "value".
	/// </summary>
	private static void ParseStruct_SvDefine_Core(
		Dictionary<string,object> dictionary,
		ref SvDefine target,
		ref StringBuilder stringBuilder
	)
	{
		ParseString(dictionary, "key", ref target.key, ref stringBuilder);
		ParseFloat(dictionary, "value", ref target.value, ref stringBuilder);
	}

	/// <summary>
	/// Replaces target with a new SvDefine and fills it from the nested dictionary stored under
	/// stName. Creating the instance first means values from an earlier target do not carry over.
	/// When the key is absent, nothing is created and target keeps its prior value.
	/// </summary>
	public static void ParseStruct_SvDefine(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDefine target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvDefine();
			// The value under stName must itself be a Dictionary<string,object>. A list or scalar
			// there throws InvalidCastException after target has already been replaced by the
			// fresh instance.
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvDefine_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Produces one SvDefine per list element, in list order. Records with the same "key" value
	/// stay as separate elements, because nothing here indexes by key.
	/// </summary>
	public static void ParseStructArray_SvDefine(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDefine[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvDefine[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvDefine();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvDefine_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvDefine. Each inner list becomes one row of its own length, and each
	/// element of a row is read the same way as a single SvDefine.
	/// </summary>
	public static void ParseStructArrayArray_SvDefine(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvDefine[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// Only the outer dimension is known here; each row stays null until the loop reaches
			// it.
			target = new SvDefine[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvDefine[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvDefine();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvDefine_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Reads the five integer fields of one level record. Each ParseInt call reads its own key into
	/// its own field, so the calls do not depend on one another's results.
	/// </summary>
	private static void ParseStruct_SvUserLevelData_Core(
		Dictionary<string,object> dictionary,
		ref SvUserLevelData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "level_id", ref target.level_id, ref stringBuilder);
		ParseInt(dictionary, "req_exp", ref target.req_exp, ref stringBuilder);
		ParseInt(dictionary, "pvp_cost_max", ref target.pvp_cost_max, ref stringBuilder);
		ParseInt(dictionary, "stamina_max", ref target.stamina_max, ref stringBuilder);
		ParseInt(dictionary, "friend_max", ref target.friend_max, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvUserLevelData. It needs a nested dictionary under stName and
	/// otherwise only logs the missing key.
	/// </summary>
	public static void ParseStruct_SvUserLevelData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserLevelData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvUserLevelData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvUserLevelData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

	/// <summary>
	/// Copies nine integer keys into one SvUnitCommuData, all through ParseInt. Each field passed
	/// by ref must therefore be declared with the exact type ParseInt takes.
	/// </summary>
	private static void ParseStruct_SvUnitCommuData_Core(
		Dictionary<string,object> dictionary,
		ref SvUnitCommuData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "serif_set_id", ref target.serif_set_id, ref stringBuilder);
		ParseInt(dictionary, "commu_type", ref target.commu_type, ref stringBuilder);
		ParseInt(dictionary, "progress", ref target.progress, ref stringBuilder);
		ParseInt(dictionary, "threshold", ref target.threshold, ref stringBuilder);
		ParseInt(dictionary, "text_id", ref target.text_id, ref stringBuilder);
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
	}

	/// <summary>
	/// Same shape as the other single-record readers: a new SvUnitCommuData when stName is present,
	/// one logged line and an unchanged target when it is not.
	/// </summary>
	public static void ParseStruct_SvUnitCommuData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUnitCommuData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvUnitCommuData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvUnitCommuData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// The array index is the position in the list, not level_id, so finding a level by its
	/// level_id needs a search over the resulting array.
	/// </summary>
	public static void ParseStructArray_SvUserLevelData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserLevelData[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// A zero-length list still produces a non-null array here, which callers can tell
			// apart from the missing-key case, where target is left untouched.
			target = new SvUserLevelData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvUserLevelData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvUserLevelData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

	/// <summary>
	/// Produces one SvUnitCommuData per list element, in list order. An element that is not a
	/// dictionary throws and leaves target as the partly filled new array.
	/// </summary>
	public static void ParseStructArray_SvUnitCommuData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUnitCommuData[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// Allocation happens before any element is parsed, so the array length always equals
			// list.Count even if later elements fail to parse.
			target = new SvUnitCommuData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvUnitCommuData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvUnitCommuData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvUserLevelData. The rows may differ in length, and an empty inner list
	/// yields a zero-length row, not null.
	/// </summary>
	public static void ParseStructArrayArray_SvUserLevelData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUserLevelData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// Every row slot starts as null and is assigned in the loop below, one slot per inner
			// list.
			target = new SvUserLevelData[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvUserLevelData[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvUserLevelData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvUserLevelData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

	/// <summary>
	/// Jagged form for SvUnitCommuData, following the same two-counter walk as the other jagged
	/// readers.
	/// </summary>
	public static void ParseStructArrayArray_SvUnitCommuData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvUnitCommuData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvUnitCommuData[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				// Each row is sized from its own inner list, so a row with two items gets exactly
				// two slots regardless of the other rows.
				target[i] = new SvUnitCommuData[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvUnitCommuData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvUnitCommuData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Mixes scalar fields with one nested record; each key is read from this product's own
	/// dictionary.
	/// </summary>
	private static void ParseStruct_SvShopProduct_Core(
		Dictionary<string,object> dictionary,
		ref SvShopProduct target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		// The nested record is handed to the ParseStruct_SvItemData reader with "item" as its
		// stName, so "item" is looked up one level below the product. The product_id read just
		// before is not passed along with it.
		ParseStruct_SvItemData(dictionary, "item", ref target.item, ref stringBuilder);
		ParseInt(dictionary, "req_gem", ref target.req_gem, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvShopProduct. The fresh instance it creates is the one whose item
	/// field the nested reader fills.
	/// </summary>
	public static void ParseStruct_SvShopProduct(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvShopProduct target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvShopProduct();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvShopProduct_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Array form for SvShopProduct. Every element goes through the same _Core, so each product's
	/// nested "item" is converted separately, one per list element.
	/// </summary>
	public static void ParseStructArray_SvShopProduct(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvShopProduct[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// The array always has list.Count slots, even when individual products lack some of
			// their keys.
			target = new SvShopProduct[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvShopProduct();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvShopProduct_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvShopProduct. Each element in every row gets its own nested item
	/// conversion.
	/// </summary>
	public static void ParseStructArrayArray_SvShopProduct(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvShopProduct[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvShopProduct[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvShopProduct[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvShopProduct();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvShopProduct_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Here product_id is read with ParseString, while SvShopProduct reads its product_id with
	/// ParseInt, so the two ids are different types. The remaining fields are three integer
	/// amounts.
	/// </summary>
	private static void ParseStruct_SvInAppProductData_Core(
		Dictionary<string,object> dictionary,
		ref SvInAppProductData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseString(dictionary, "product_name", ref target.product_name, ref stringBuilder);
		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		ParseInt(dictionary, "gold", ref target.gold, ref stringBuilder);
		ParseInt(dictionary, "food", ref target.food, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvInAppProductData. A missing stName leaves target unchanged, and
	/// only that key appears in the message.
	/// </summary>
	public static void ParseStruct_SvInAppProductData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvInAppProductData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvInAppProductData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvInAppProductData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Array form for SvInAppProductData, with records kept in list order.
	/// </summary>
	public static void ParseStructArray_SvInAppProductData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvInAppProductData[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// The previous array held by target is not modified; the caller's reference is simply
			// pointed at this new one.
			target = new SvInAppProductData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvInAppProductData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvInAppProductData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvInAppProductData. An outer list of n inner lists gives n rows.
	/// </summary>
	public static void ParseStructArrayArray_SvInAppProductData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvInAppProductData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvInAppProductData[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvInAppProductData[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvInAppProductData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvInAppProductData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Reads effect_param and fighting_coefficient with ParseFloat and the other five fields with
	/// ParseInt. Because each field is passed by ref, the reader chosen for each key must match the
	/// field type declared on SvCrewSkillData exactly.
	/// </summary>
	private static void ParseStruct_SvCrewSkillData_Core(
		Dictionary<string,object> dictionary,
		ref SvCrewSkillData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "skill", ref target.skill, ref stringBuilder);
		ParseFloat(dictionary, "effect_param", ref target.effect_param, ref stringBuilder);
		ParseInt(dictionary, "explain_text_id", ref target.explain_text_id, ref stringBuilder);
		ParseInt(dictionary, "skill_text_id", ref target.skill_text_id, ref stringBuilder);
		ParseInt(dictionary, "effect_id", ref target.effect_id, ref stringBuilder);
		ParseFloat(dictionary, "fighting_coefficient", ref target.fighting_coefficient, ref stringBuilder);
		ParseInt(dictionary, "legend_param", ref target.legend_param, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvCrewSkillData. The nested dictionary under stName supplies all
	/// seven fields.
	/// </summary>
	public static void ParseStruct_SvCrewSkillData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvCrewSkillData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvCrewSkillData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvCrewSkillData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Array form for SvCrewSkillData. List order decides array order; nothing here reorders the
	/// records by skill or effect_id.
	/// </summary>
	public static void ParseStructArray_SvCrewSkillData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvCrewSkillData[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// Sized once from list.Count; the loop below fills every slot in order.
			target = new SvCrewSkillData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvCrewSkillData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvCrewSkillData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvCrewSkillData, using the same row-by-row allocation as the other jagged
	/// readers.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewSkillData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvCrewSkillData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewSkillData[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvCrewSkillData[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvCrewSkillData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvCrewSkillData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Reads only id and name. The id read here is also the field the dictionary reader below uses
	/// as its key.
	/// </summary>
	private static void ParseStruct_SvCrewUniqueData_Core(
		Dictionary<string,object> dictionary,
		ref SvCrewUniqueData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvCrewUniqueData. The value under stName must be a nested
	/// dictionary.
	/// </summary>
	public static void ParseStruct_SvCrewUniqueData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvCrewUniqueData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvCrewUniqueData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvCrewUniqueData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Array form for SvCrewUniqueData. Unlike the dictionary form below, records that share an id
	/// are all kept here as separate elements.
	/// </summary>
	public static void ParseStructArray_SvCrewUniqueData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvCrewUniqueData[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewUniqueData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvCrewUniqueData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvCrewUniqueData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvCrewUniqueData. Rows are filled in list order.
	/// </summary>
	public static void ParseStructArrayArray_SvCrewUniqueData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvCrewUniqueData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvCrewUniqueData[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvCrewUniqueData[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvCrewUniqueData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvCrewUniqueData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStructDictionary
	/// <summary>
	/// Turns the list under stName into a map from id to record instead of an array. Records are
	/// inserted through the indexer, so a repeated id replaces the earlier entry instead of
	/// throwing. For example, ids 5, 7, 5 give two entries, and key 5 holds the third record. An
	/// empty list gives an empty dictionary.
	/// </summary>
	public static void ParseStructDictionary_SvCrewUniqueData(
		Dictionary<string,object> dictionary,
		string stName,
		ref Dictionary<int, SvCrewUniqueData> target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// A new dictionary replaces target before any element is read, so entries from an
			// earlier map never mix with the new ones.
			target = new Dictionary<int, SvCrewUniqueData>();
			int i=0;
			foreach (object item in list)
			{
				// A separate local is filled first, because the id used as the key is only known
				// after _Core has run.
				SvCrewUniqueData svCrewUniqueData = new SvCrewUniqueData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvCrewUniqueData_Core(
					sub_dictionary,
					ref svCrewUniqueData,
					ref stringBuilder
				);
				// The store must come after _Core; storing earlier would use the id of a record
				// that is not yet filled. The key is whatever id the record holds once _Core has
				// finished.
				target[svCrewUniqueData.id] = svCrewUniqueData;
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructDictionary

#region ParseStruct
	/// <summary>
	/// Reads id, channel_range and max_message with ParseInt, and max_save_num with ParseString.
	/// </summary>
	private static void ParseStruct_SvChatData_Core(
		Dictionary<string,object> dictionary,
		ref SvChatData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "channel_range", ref target.channel_range, ref stringBuilder);
		ParseInt(dictionary, "max_message", ref target.max_message, ref stringBuilder);
		ParseString(dictionary, "max_save_num", ref target.max_save_num, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvChatData. A missing stName appends one line and creates nothing.
	/// </summary>
	public static void ParseStruct_SvChatData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvChatData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvChatData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvChatData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Array form for SvChatData. Each list element becomes one record at the same index.
	/// </summary>
	public static void ParseStructArray_SvChatData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvChatData[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// A list of n dictionaries gives n slots; a non-dictionary element throws once the
			// loop reaches it.
			target = new SvChatData[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvChatData();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvChatData_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvChatData, built one inner list at a time.
	/// </summary>
	public static void ParseStructArrayArray_SvChatData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvChatData[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			target = new SvChatData[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvChatData[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvChatData();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvChatData_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Uses four kinds of reader. The int and string readers cover most fields, ParseFloat reads
	/// timer, and ParseLong reads start_time and end_time, so those two hold 64-bit values that
	/// would not fit the int readers.
	/// </summary>
	private static void ParseStruct_SvRotationBanner_Core(
		Dictionary<string,object> dictionary,
		ref SvRotationBanner target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
		ParseString(dictionary, "banner_file_name", ref target.banner_file_name, ref stringBuilder);
		ParseString(dictionary, "action_url", ref target.action_url, ref stringBuilder);
		ParseInt(dictionary, "caption_text_id", ref target.caption_text_id, ref stringBuilder);
		ParseFloat(dictionary, "timer", ref target.timer, ref stringBuilder);
		ParseInt(dictionary, "flag", ref target.flag, ref stringBuilder);
		ParseLong(dictionary, "start_time", ref target.start_time, ref stringBuilder);
		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "mode", ref target.mode, ref stringBuilder);
		ParseInt(dictionary, "extra_id", ref target.extra_id, ref stringBuilder);
		ParseInt(dictionary, "platform", ref target.platform, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvRotationBanner. It replaces target with a fresh instance before
	/// filling its twelve fields.
	/// </summary>
	public static void ParseStruct_SvRotationBanner(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvRotationBanner target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvRotationBanner();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvRotationBanner_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct


#region ParseStructArray
	/// <summary>
	/// Array form for SvRotationBanner. Array order is list order; priority is read as a field but
	/// not used to sort here.
	/// </summary>
	public static void ParseStructArray_SvRotationBanner(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvRotationBanner[] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// The length comes straight from list.Count, so an empty banner list yields an empty
			// array rather than a missing one.
			target = new SvRotationBanner[list.Count];
			int i=0;
			foreach (object item in list)
			{
				target[i] = new SvRotationBanner();
				Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
				ParseStruct_SvRotationBanner_Core(
					sub_dictionary,
					ref target[i],
					ref stringBuilder
				);
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArray

#region ParseStructArrayArray
	/// <summary>
	/// Jagged form for SvRotationBanner. Each row is converted with the same _Core as a single
	/// banner.
	/// </summary>
	public static void ParseStructArrayArray_SvRotationBanner(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvRotationBanner[][] target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			List<object> list = (List<object>)dictionary[stName];
			// The outer array holds one row per inner list; each row is allocated inside the loop.
			target = new SvRotationBanner[list.Count][];
			int i=0;
			foreach (List<object> list01 in list)
			{
				target[i] = new SvRotationBanner[list01.Count];
				int j=0;
				foreach (object item in list01)
				{
					target[i][j] = new SvRotationBanner();
					Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)item;
					ParseStruct_SvRotationBanner_Core(
						sub_dictionary,
						ref target[i][j],
						ref stringBuilder
					);
					++j;
				}
				++i;
			}
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStructArrayArray

#region ParseStruct
	/// <summary>
	/// Reads item_category, item_id, rarity and effect_val as ints; name, explanation, flavor and
	/// the two icon names are read as strings.
	/// </summary>
	private static void ParseStruct_SvItemTrainingData_Core(
		Dictionary<string,object> dictionary,
		ref SvItemTrainingData target,
		ref StringBuilder stringBuilder
	)
	{
		ParseInt(dictionary, "item_category", ref target.item_category, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "explanation", ref target.explanation, ref stringBuilder);
		ParseString(dictionary, "flavor", ref target.flavor, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "effect_val", ref target.effect_val, ref stringBuilder);
		ParseString(dictionary, "icon_s_name", ref target.icon_s_name, ref stringBuilder);
		ParseString(dictionary, "icon_ll_name", ref target.icon_ll_name, ref stringBuilder);
	}

	/// <summary>
	/// Single-record reader for SvItemTrainingData, following the same rule as the other
	/// ParseStruct readers: create a new instance and fill it when stName is present, or log one
	/// line and leave target unchanged when it is not.
	/// </summary>
	public static void ParseStruct_SvItemTrainingData(
		Dictionary<string,object> dictionary,
		string stName,
		ref SvItemTrainingData target,
		ref StringBuilder stringBuilder
	)
	{
		if( dictionary.ContainsKey(stName))
		{
			target = new SvItemTrainingData();
			Dictionary<string,object> sub_dictionary = (Dictionary<string,object>)dictionary[stName];
			ParseStruct_SvItemTrainingData_Core(
				sub_dictionary,
				ref target,
				ref stringBuilder
			);
		}
		else
		{
			stringBuilder.AppendLine("convert error "+stName);
		}
	}

#endregion ParseStruct

}
