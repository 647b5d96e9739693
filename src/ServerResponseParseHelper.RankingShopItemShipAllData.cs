/*
 * Converts decoded server responses into ranking, reward, PvP party, guild, character ranking,
 * shop item and ship records. In these responses objects are Dictionary<string, object> trees and
 * arrays are List<object>. Each record type gets three entry points: one for a single value, one
 * for a one-dimensional array and one for a jagged two-dimensional array. Each entry point looks
 * up a key in the parent dictionary and hands every nested dictionary to that type's _Core method,
 * which reads named fields one at a time through the ParseInt, ParseLong, ParseFloat, ParseString
 * and array helpers. Core methods also call other types' entry points, so a reward info pulls in a
 * reward and its item list, and a PvP party pulls in an array of ship records. One StringBuilder
 * is passed by ref through every level, and each entry point adds a "convert error <key>" line to
 * it when its key is absent, then parsing goes on.
 */
using System.Collections.Generic;
using System.Text;

// ParseStruct_XXX テンプレ -----ここから

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Reads one SvRankingPlayer stored under stName. When the key is present, target is replaced
	/// by a new instance and ParseStruct_SvRankingPlayer_Core fills it from the nested dictionary.
	/// When the key is absent, target keeps whatever the caller passed in and only a log line is
	/// added, so a caller that must tell the two cases apart has to check the log or preset target.
	/// </summary>
	public static void ParseStruct_SvRankingPlayer( Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer target, ref StringBuilder stringBuilder )
	{
		// ContainsKey checks presence only, so a key whose value is null passes this test and
		// reaches the cast below.
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvRankingPlayer();
			// The cast throws InvalidCastException if the value under stName is not a
			// Dictionary<string, object>, for example a list or a number.
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRankingPlayer_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			// The message names only the key, not its parent, so a missing key inside a nested
			// record logs the same line as a missing key at the top level.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads a list of SvRankingPlayer records under stName into a newly sized array whose element
	/// order matches the list order.
	/// </summary>
	public static void ParseStructArray_SvRankingPlayer( Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			// Sizing from array.Count means an empty list gives a zero-length array, not null, and
			// logs nothing. A null value under the key makes array.Count throw
			// NullReferenceException.
			target = new SvRankingPlayer[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 // Each slot gets a new instance before _Core fills it by ref, so every element
				 // starts from the field values of a new SvRankingPlayer and never from another
				 // element's values.
				 target[num] = new SvRankingPlayer();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvRankingPlayer_Core( stDictionary, ref target[num], ref stringBuilder );

				// num is the write index. It advances once per list element, which keeps target[i]
				// aligned with the i-th list entry.
				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads a list of lists into a jagged array. Each row is sized from its own inner list, so
	/// rows may differ in length: [[a, b], [c]] gives target.Length 2, target[0].Length 2 and
	/// target[1].Length 1.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingPlayer( Dictionary<string, object> dictionary, string stName, ref SvRankingPlayer[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			// target already points to the new outer array at this point, so if a cast later
			// throws, the caller is left holding a partly filled result.
			target = new SvRankingPlayer[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				// Every element of the outer list must itself be a List<object>; any other value
				// throws InvalidCastException here.
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvRankingPlayer[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvRankingPlayer();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					// target[num1][num2] is passed by ref so _Core writes straight into the slot
					// of the jagged array.
					ParseStruct_SvRankingPlayer_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				// num1 moves to the next row only after the inner loop has filled every element of
				// the current row.
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Reads a reward's two rank bounds and then its item list, in that order. This call order also
	/// sets the order of any lines the helpers add to stringBuilder.
	/// </summary>
	private static void ParseStruct_SvRankingReward_Core( Dictionary<string, object> dictionary, ref SvRankingReward target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "start_rank", ref target.start_rank, ref stringBuilder );
		ParseInt( dictionary, "end_rank", ref target.end_rank, ref stringBuilder );
		// The item list is read from the "items" key inside this reward's own dictionary, not from
		// the parent's, through the SvItemData array entry point.
		ParseStructArray_SvItemData( dictionary, "items", ref target.items, ref stringBuilder );
	}
	/// <summary>
	/// ParseStruct_SvRankingRewardInfo_Core calls this reader with the "reward" key. A reward info
	/// with no reward therefore leaves target.reward untouched and logs "convert error reward".
	/// </summary>
	public static void ParseStruct_SvRankingReward( Dictionary<string, object> dictionary, string stName, ref SvRankingReward target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvRankingReward();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRankingReward_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Uses the same array pattern as the player reader, applied to rewards. Each element runs
	/// through ParseStruct_SvRankingReward_Core and so through the item list read as well.
	/// </summary>
	public static void ParseStructArray_SvRankingReward( Dictionary<string, object> dictionary, string stName, ref SvRankingReward[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvRankingReward[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvRankingReward();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				// Because _Core makes a further array read, each element with no "items" key adds
				// one "convert error items" line. A three-reward list lacking items in every
				// element logs that line three times.
				ParseStruct_SvRankingReward_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged reward reader. Each inner reward still triggers its own item list read, so the log
	/// can collect lines from two levels below stName.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingReward( Dictionary<string, object> dictionary, string stName, ref SvRankingReward[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvRankingReward[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				// Rows are allocated one at a time, so target[num1] stays at its array default
				// until the loop reaches that row.
				target[num1] = new SvRankingReward[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvRankingReward();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					ParseStruct_SvRankingReward_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a reward info with its rank, the nested reward, the ranking type and the ranking name.
	/// The reward goes through the single-value entry point, which replaces target.reward only when
	/// "reward" is present.
	/// </summary>
	private static void ParseStruct_SvRankingRewardInfo_Core( Dictionary<string, object> dictionary, ref SvRankingRewardInfo target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "rank", ref target.rank, ref stringBuilder );
		// The lookup happens in this info's own dictionary, so the reward object must sit directly
		// inside each info entry.
		ParseStruct_SvRankingReward( dictionary, "reward", ref target.reward, ref stringBuilder );
		ParseInt( dictionary, "ranking_type", ref target.ranking_type, ref stringBuilder );
		ParseString( dictionary, "ranking_name", ref target.ranking_name, ref stringBuilder );
	}
	/// <summary>
	/// Single reward info reader. One call here runs the chain from info to reward to item list,
	/// and every step shares the same stringBuilder.
	/// </summary>
	public static void ParseStruct_SvRankingRewardInfo( Dictionary<string, object> dictionary, string stName, ref SvRankingRewardInfo target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvRankingRewardInfo();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRankingRewardInfo_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Array of reward infos. Each element builds its own nested reward and item array through the
	/// _Core chain.
	/// </summary>
	public static void ParseStructArray_SvRankingRewardInfo( Dictionary<string, object> dictionary, string stName, ref SvRankingRewardInfo[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvRankingRewardInfo[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 // Each slot gets a new info, so an element lacking "reward" keeps the reward that
				 // a new SvRankingRewardInfo holds, never one left from a previous element.
				 target[num] = new SvRankingRewardInfo();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvRankingRewardInfo_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged reward info reader. It allocates row by row, the same way as the other jagged
	/// readers.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingRewardInfo( Dictionary<string, object> dictionary, string stName, ref SvRankingRewardInfo[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvRankingRewardInfo[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvRankingRewardInfo[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvRankingRewardInfo();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					// Each inner element goes through the full info, reward and item chain.
					ParseStruct_SvRankingRewardInfo_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a PvP party with its user id and its ship list. The ships go through
	/// ParseStructArray_SvShipAllData, further down, which reads soldiers, object data and skill
	/// ids for each ship.
	/// </summary>
	private static void ParseStruct_SvPvPParty_Core( Dictionary<string, object> dictionary, ref SvPvPParty target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "user_id", ref target.user_id, ref stringBuilder );
		// The ship list is read from the "party" key. If a party dictionary has no such key,
		// target.party keeps the value a new SvPvPParty holds, and ParseStructArray_SvShipAllData
		// logs "convert error party".
		ParseStructArray_SvShipAllData( dictionary, "party", ref target.party, ref stringBuilder );
	}
	/// <summary>
	/// Single party reader. When the key is present, one call builds the whole ship tree beneath
	/// it.
	/// </summary>
	public static void ParseStruct_SvPvPParty( Dictionary<string, object> dictionary, string stName, ref SvPvPParty target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvPvPParty();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvPvPParty_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Party array reader. Every element runs the complete ship parse, so the work grows with the
	/// number of parties times the number of ships per party.
	/// </summary>
	public static void ParseStructArray_SvPvPParty( Dictionary<string, object> dictionary, string stName, ref SvPvPParty[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvPvPParty[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvPvPParty();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				// The party is filled in place by ref, ship array included.
				ParseStruct_SvPvPParty_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged party reader. Each inner list holds parties, and each party is parsed with its own
	/// ship array.
	/// </summary>
	public static void ParseStructArrayArray_SvPvPParty( Dictionary<string, object> dictionary, string stName, ref SvPvPParty[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvPvPParty[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvPvPParty[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvPvPParty();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					// Each element is parsed with its own ship array, just as in the
					// one-dimensional reader.
					ParseStruct_SvPvPParty_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a guild ranking row: id, name, level, point, time, rank and four hero fields. Time is
	/// the only field read as long; every other field except the string name is read as int.
	/// </summary>
	private static void ParseStruct_SvRankingGuild_Core( Dictionary<string, object> dictionary, ref SvRankingGuild target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "guild_id", ref target.guild_id, ref stringBuilder );
		ParseString( dictionary, "name", ref target.name, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
		ParseInt( dictionary, "point", ref target.point, ref stringBuilder );
		// time goes through ParseLong rather than ParseInt, so this call and the type of the time
		// field must be changed together.
		ParseLong( dictionary, "time", ref target.time, ref stringBuilder );
		ParseInt( dictionary, "rank", ref target.rank, ref stringBuilder );
		ParseInt( dictionary, "hero_id", ref target.hero_id, ref stringBuilder );
		ParseInt( dictionary, "hero_rarity", ref target.hero_rarity, ref stringBuilder );
		ParseInt( dictionary, "hero_level", ref target.hero_level, ref stringBuilder );
		ParseInt( dictionary, "hero_awakening", ref target.hero_awakening, ref stringBuilder );
	}
	/// <summary>
	/// Single guild reader. A missing key leaves target as the caller passed it.
	/// </summary>
	public static void ParseStruct_SvRankingGuild( Dictionary<string, object> dictionary, string stName, ref SvRankingGuild target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvRankingGuild();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvRankingGuild_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Guild array reader. List order is kept, so target[0] is the first guild in the server's
	/// list.
	/// </summary>
	public static void ParseStructArray_SvRankingGuild( Dictionary<string, object> dictionary, string stName, ref SvRankingGuild[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvRankingGuild[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvRankingGuild();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				// Each guild slot is filled by ref from its own dictionary.
				ParseStruct_SvRankingGuild_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged guild reader. Each row is sized from its own inner list.
	/// </summary>
	public static void ParseStructArrayArray_SvRankingGuild( Dictionary<string, object> dictionary, string stName, ref SvRankingGuild[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvRankingGuild[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvRankingGuild[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvRankingGuild();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					// Each jagged slot gets its own new guild before it is filled.
					ParseStruct_SvRankingGuild_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a character ranking entry from four int keys: is_new, rank, diff and hero_id. is_new
	/// is read as an int, not a bool, so any flag test on it works on an integer.
	/// </summary>
	private static void ParseStruct_CharacterRankingData_Core( Dictionary<string, object> dictionary, ref CharacterRankingData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "is_new", ref target.is_new, ref stringBuilder );
		ParseInt( dictionary, "rank", ref target.rank, ref stringBuilder );
		ParseInt( dictionary, "diff", ref target.diff, ref stringBuilder );
		ParseInt( dictionary, "hero_id", ref target.hero_id, ref stringBuilder );
	}
	/// <summary>
	/// Single character ranking reader, following the same present-or-log rule as the other single
	/// readers.
	/// </summary>
	public static void ParseStruct_CharacterRankingData( Dictionary<string, object> dictionary, string stName, ref CharacterRankingData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new CharacterRankingData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_CharacterRankingData_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Character ranking array reader. A zero-length list gives a zero-length array.
	/// </summary>
	public static void ParseStructArray_CharacterRankingData( Dictionary<string, object> dictionary, string stName, ref CharacterRankingData[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new CharacterRankingData[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new CharacterRankingData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				ParseStruct_CharacterRankingData_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged character ranking reader.
	/// </summary>
	public static void ParseStructArrayArray_CharacterRankingData( Dictionary<string, object> dictionary, string stName, ref CharacterRankingData[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new CharacterRankingData[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new CharacterRankingData[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new CharacterRankingData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					ParseStruct_CharacterRankingData_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a scout item entry. param_id is the only field read as long; the other eight keys are
	/// read as ints.
	/// </summary>
	private static void ParseStruct_SvUserScoutItemData_Core( Dictionary<string, object> dictionary, ref SvUserScoutItemData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "index", ref target.index, ref stringBuilder );
		ParseInt( dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder );
		// This call has to stay ParseLong for as long as the param_id field is a long.
		ParseLong( dictionary, "param_id", ref target.param_id, ref stringBuilder );
		ParseInt( dictionary, "item_type", ref target.item_type, ref stringBuilder );
		ParseInt( dictionary, "num", ref target.num, ref stringBuilder );
		ParseInt( dictionary, "scout_category_type", ref target.scout_category_type, ref stringBuilder );
		ParseInt( dictionary, "resource_type", ref target.resource_type, ref stringBuilder );
		ParseInt( dictionary, "group_id", ref target.group_id, ref stringBuilder );
		ParseInt( dictionary, "price", ref target.price, ref stringBuilder );
	}
	/// <summary>
	/// Single scout item reader.
	/// </summary>
	public static void ParseStruct_SvUserScoutItemData( Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvUserScoutItemData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserScoutItemData_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Scout item array reader. Output order follows the list order.
	/// </summary>
	public static void ParseStructArray_SvUserScoutItemData( Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvUserScoutItemData[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvUserScoutItemData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvUserScoutItemData_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged scout item reader.
	/// </summary>
	public static void ParseStructArrayArray_SvUserScoutItemData( Dictionary<string, object> dictionary, string stName, ref SvUserScoutItemData[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvUserScoutItemData[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvUserScoutItemData[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvUserScoutItemData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					ParseStruct_SvUserScoutItemData_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a pub shop item from six int keys, read in the order listed.
	/// </summary>
	private static void ParseStruct_SvUserPubShopItem_Core( Dictionary<string, object> dictionary, ref SvUserPubShopItem target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "index", ref target.index, ref stringBuilder );
		ParseInt( dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder );
		ParseInt( dictionary, "item_type", ref target.item_type, ref stringBuilder );
		ParseInt( dictionary, "item_id", ref target.item_id, ref stringBuilder );
		ParseInt( dictionary, "item_num", ref target.item_num, ref stringBuilder );
		ParseInt( dictionary, "price", ref target.price, ref stringBuilder );
	}
	/// <summary>
	/// Single pub shop item reader.
	/// </summary>
	public static void ParseStruct_SvUserPubShopItem( Dictionary<string, object> dictionary, string stName, ref SvUserPubShopItem target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvUserPubShopItem();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserPubShopItem_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Pub shop item array reader.
	/// </summary>
	public static void ParseStructArray_SvUserPubShopItem( Dictionary<string, object> dictionary, string stName, ref SvUserPubShopItem[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvUserPubShopItem[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvUserPubShopItem();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvUserPubShopItem_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged pub shop item reader.
	/// </summary>
	public static void ParseStructArrayArray_SvUserPubShopItem( Dictionary<string, object> dictionary, string stName, ref SvUserPubShopItem[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvUserPubShopItem[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvUserPubShopItem[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvUserPubShopItem();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					ParseStruct_SvUserPubShopItem_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a premium item entry. tm_restock is the only value read as long; the other eight keys
	/// are read as ints.
	/// </summary>
	private static void ParseStruct_SvUserPremiumItemData_Core( Dictionary<string, object> dictionary, ref SvUserPremiumItemData target, ref StringBuilder stringBuilder )
	{
		ParseInt( dictionary, "lineup_id", ref target.lineup_id, ref stringBuilder );
		ParseInt( dictionary, "item_type", ref target.item_type, ref stringBuilder );
		ParseInt( dictionary, "item_id", ref target.item_id, ref stringBuilder );
		ParseInt( dictionary, "item_num", ref target.item_num, ref stringBuilder );
		ParseInt( dictionary, "point_type", ref target.point_type, ref stringBuilder );
		ParseInt( dictionary, "price", ref target.price, ref stringBuilder );
		ParseInt( dictionary, "shop_type", ref target.shop_type, ref stringBuilder );
		// tm_restock uses ParseLong, so the helper and the field type have to change together.
		ParseLong( dictionary, "tm_restock", ref target.tm_restock, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
	}
	/// <summary>
	/// Single premium item reader.
	/// </summary>
	public static void ParseStruct_SvUserPremiumItemData( Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvUserPremiumItemData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvUserPremiumItemData_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Premium item array reader.
	/// </summary>
	public static void ParseStructArray_SvUserPremiumItemData( Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvUserPremiumItemData[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvUserPremiumItemData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				ParseStruct_SvUserPremiumItemData_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged premium item reader.
	/// </summary>
	public static void ParseStructArrayArray_SvUserPremiumItemData( Dictionary<string, object> dictionary, string stName, ref SvUserPremiumItemData[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvUserPremiumItemData[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvUserPremiumItemData[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvUserPremiumItemData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					ParseStruct_SvUserPremiumItemData_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Fills a ship record, the deepest tree in this class. It reads a long key, four float
	/// positions, nine int values, two nested record arrays for soldiers and object data, two long
	/// build times and an int array of skill ids.
	/// </summary>
	private static void ParseStruct_SvShipAllData_Core( Dictionary<string, object> dictionary, ref SvShipAllData target, ref StringBuilder stringBuilder )
	{
		ParseLong( dictionary, "key", ref target.key, ref stringBuilder );
		// Positions are read through ParseFloat in two pairs: first pos_x and pos_y, then
		// atk_pos_x and atk_pos_y.
		ParseFloat( dictionary, "pos_x", ref target.pos_x, ref stringBuilder );
		ParseFloat( dictionary, "pos_y", ref target.pos_y, ref stringBuilder );
		ParseFloat( dictionary, "atk_pos_x", ref target.atk_pos_x, ref stringBuilder );
		ParseFloat( dictionary, "atk_pos_y", ref target.atk_pos_y, ref stringBuilder );
		ParseInt( dictionary, "sortie_index", ref target.sortie_index, ref stringBuilder );
		ParseInt( dictionary, "is_building", ref target.is_building, ref stringBuilder );
		ParseInt( dictionary, "level", ref target.level, ref stringBuilder );
		ParseInt( dictionary, "ship_id", ref target.ship_id, ref stringBuilder );
		// Soldiers and object data are nested record arrays read from this ship's own dictionary,
		// so the parse goes one level deeper for each ship.
		ParseStructArray_SvSoldierTeamObj( dictionary, "soldiers", ref target.soldiers, ref stringBuilder );
		ParseStructArray_SvShipObjectOne( dictionary, "objdata", ref target.objdata, ref stringBuilder );
		// Both build times are read as long, like the ship key.
		ParseLong( dictionary, "last_build_start_time", ref target.last_build_start_time, ref stringBuilder );
		ParseLong( dictionary, "last_build_end_time", ref target.last_build_end_time, ref stringBuilder );
		ParseInt( dictionary, "is_drop", ref target.is_drop, ref stringBuilder );
		ParseInt( dictionary, "plunder_gold", ref target.plunder_gold, ref stringBuilder );
		ParseInt( dictionary, "plunder_food", ref target.plunder_food, ref stringBuilder );
		ParseInt( dictionary, "placement_id", ref target.placement_id, ref stringBuilder );
		ParseInt( dictionary, "is_new", ref target.is_new, ref stringBuilder );
		// skill_id is a plain int array read by ParseIntArray, not a record array.
		ParseIntArray( dictionary, "skill_id", ref target.skill_id, ref stringBuilder );
	}
	/// <summary>
	/// Single ship reader. ParseStruct_SvPvPParty_Core reaches ships through the array reader below
	/// rather than through this one.
	/// </summary>
	public static void ParseStruct_SvShipAllData( Dictionary<string, object> dictionary, string stName, ref SvShipAllData target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			target = new SvShipAllData();
			Dictionary<string, object> stDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SvShipAllData_Core( stDictionary, ref target, ref stringBuilder );
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Ship array reader, the one PvP parties call with the key "party". Its missing-key line
	/// therefore reads "convert error party" when a party has no ship list.
	/// </summary>
	public static void ParseStructArray_SvShipAllData( Dictionary<string, object> dictionary, string stName, ref SvShipAllData[] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array = (List<object>)dictionary[stName]; 
			target = new SvShipAllData[array.Count];
			int num = 0;
			foreach( object obj in array ) {
				 target[num] = new SvShipAllData();
				Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj;
				// Each ship slot goes through the full ship _Core, nested soldier and object
				// arrays included.
				ParseStruct_SvShipAllData_Core( stDictionary, ref target[num], ref stringBuilder );

				++num;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	/// <summary>
	/// Jagged ship reader. Each row is sized and parsed on its own, independently of the other
	/// rows.
	/// </summary>
	public static void ParseStructArrayArray_SvShipAllData( Dictionary<string, object> dictionary, string stName, ref SvShipAllData[][] target, ref StringBuilder stringBuilder )
	{
		if( dictionary.ContainsKey( stName ) ) {
			List<object> array1 = (List<object>)dictionary[stName]; 
			target = new SvShipAllData[array1.Count][]; 
			int num1 = 0;
			foreach( object obj in array1 ) {
				List<object> array2 = (List<object>)obj; 
				target[num1] = new SvShipAllData[array2.Count];
				int num2 = 0;
				foreach( object obj2 in array2 ) {
					target[num1][num2] = new SvShipAllData();
					Dictionary<string, object> stDictionary = (Dictionary<string, object>)obj2;
					// Each slot is filled in place by ref from its own ship dictionary.
					ParseStruct_SvShipAllData_Core( stDictionary, ref target[num1][num2], ref stringBuilder );

					++num2;
				}		
				++num1;
			}
		} else {
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
}
// ParseStruct_XXX テンプレ -----ここまで
