/*
 * Converts nested Dictionary<string,object> and List<object> trees into typed hero and crew
 * records: skills, hero skills, personal data, growth types, rarity, evolution, job change, crew
 * and crew growth types. Each type has a private _Core method that copies named keys into fields
 * through ParseInt, ParseFloat, ParseString or a nested array parser. Public wrappers look up one
 * key in a parent dictionary and build a single record, an array, a jagged array or an id-keyed
 * dictionary from it, calling _Core once per element. A missing key appends "convert error <key>"
 * to the shared StringBuilder and leaves the caller's target as it was. A value of the wrong shape
 * makes a cast throw instead.
 */
using System.Collections.Generic;
using System.Text;



public partial class ServerResponseParseHelper{

        /// <summary>
        /// Reads the object stored under stName and fills target with it through
        /// ParseStruct_SkillOneData_Core. The same pattern is used by every single-record wrapper
        /// below.
        /// </summary>
        public static void ParseStruct_SkillOneData( Dictionary<string,object> dictionary , string stName , ref SkillOneData target, ref StringBuilder stringBuilder)
        {
	        // Only the outer key is checked here. Keys inside the nested object are handled by the
	        // _Core method and the Parse helpers it calls.
	        if( dictionary.ContainsKey( stName ) ){
		        // A fresh instance replaces whatever the caller passed in, so a field with no
		        // matching key keeps the new instance's starting value and not an old one.
		        target = new SkillOneData();
		        // The explicit cast throws InvalidCastException if the value under stName is not a
		        // Dictionary<string,object>, for example a list or a number.
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SkillOneData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        // target is not assigned on this path, so a caller that reads it after a missing
		        // key sees its own earlier value. For example, stName "skill" adds the line
		        // "convert error skill".
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Builds one record per element of the list under stName, keeping the list's order.
        /// </summary>
        public static void ParseStructArray_SkillOneData( Dictionary<string,object> dictionary , string stName , ref SkillOneData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        // The value must be a List<object>. Any other type makes this cast throw, and a
		        // null value makes list.Count throw.
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        // The array length comes from the list, so an empty list yields a zero-length
		        // array and never null. The caller's old array is dropped in both cases.
		        target = new SkillOneData[ list.Count ];
		        int count = 0;
		        // count is the write index and tracks the foreach position, so element i of the
		        // list lands in target[i].
		        foreach( var data in list ){
			        target[count] = new SkillOneData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        // Passing ref target[count] lets _Core write into the array slot directly, and
			        // that works for both struct and class element types.
			        ParseStruct_SkillOneData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Builds a jagged array from a list of lists. Each inner list becomes one row of records.
        /// </summary>
        public static void ParseStructArrayArray_SkillOneData( Dictionary<string,object> dictionary , string stName , ref SkillOneData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        // Only the outer dimension is known here, and each row is allocated inside the
		        // loop.
		        target = new SkillOneData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        // Each row is sized from its own list, so rows can differ in length. For
			        // example, [[a,b],[c]] gives target[0].Length 2 and target[1].Length 1, and an
			        // empty inner list gives a zero-length row.
			        target[count] = new SkillOneData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SkillOneData();
				        // Every inner element must itself be a Dictionary<string,object>,
				        // otherwise this cast throws partway through and leaves earlier rows
				        // already filled.
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SkillOneData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        // count advances only after a whole row is done, so count2 restarts at 0 for
			        // each row.
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Fills a hero skill record from the keys id, first_wait_time, interval, name and
        /// explanation. Every helper gets the same stringBuilder, so their messages collect
        /// alongside the wrappers' "convert error" lines.
        /// </summary>
        private static void ParseStruct_SvHeroSkillData_Core( Dictionary<string,object> dictionary , ref SvHeroSkillData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "id" , ref target.id, ref stringBuilder);
		            ParseInt( dictionary , "first_wait_time" , ref target.first_wait_time, ref stringBuilder);
		            ParseInt( dictionary , "interval" , ref target.interval, ref stringBuilder);
		            ParseString( dictionary , "name" , ref target.name, ref stringBuilder);
		            ParseString( dictionary , "explanation" , ref target.explanation, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvHeroSkillData. A missing stName is logged and target is left
        /// unchanged.
        /// </summary>
        public static void ParseStruct_SvHeroSkillData( Dictionary<string,object> dictionary , string stName , ref SvHeroSkillData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvHeroSkillData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvHeroSkillData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvHeroSkillData. The result has exactly one slot per list element, in
        /// list order.
        /// </summary>
        public static void ParseStructArray_SvHeroSkillData( Dictionary<string,object> dictionary , string stName , ref SvHeroSkillData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroSkillData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvHeroSkillData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroSkillData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvHeroSkillData. Row i is built from the i-th inner list.
        /// </summary>
        public static void ParseStructArrayArray_SvHeroSkillData( Dictionary<string,object> dictionary , string stName , ref SvHeroSkillData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroSkillData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvHeroSkillData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvHeroSkillData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvHeroSkillData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Turns the list under stName into a map from each record's parsed id to the record, for
        /// lookup by id instead of by position.
        /// </summary>
        public static void ParseStructDictionary_SvHeroSkillData( Dictionary<string,object> dictionary , string stName , ref Dictionary<int,SvHeroSkillData> target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        // The caller's dictionary is replaced, not merged, so entries from an earlier call
		        // are gone once the key is found.
		        target = new Dictionary<int,SvHeroSkillData>();
		        int count = 0;
		        foreach( var data in list ){
			        // Each element is parsed into a local first, because its key (id) is only
			        // known after _Core has run.
			        SvHeroSkillData keyData = new SvHeroSkillData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroSkillData_Core( dataDictionary , ref keyData , ref stringBuilder );
			        // The indexer assignment overwrites on a duplicate id, so the last record
			        // wins. For ids 5, 7, 5 the map holds two entries, and key 5 maps to the third
			        // element. A record without an "id" key is stored under whatever id the new
			        // instance started with.
			        target[keyData.id] = keyData;
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Fills ten fields of a hero personal record, mixing int and string keys. Each field is
        /// read independently, so one absent key does not stop the rest from being parsed.
        /// </summary>
        private static void ParseStruct_SvHeroPersonalData_Core( Dictionary<string,object> dictionary , ref SvHeroPersonalData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "id" , ref target.id, ref stringBuilder);
		            ParseString( dictionary , "encount_drama" , ref target.encount_drama, ref stringBuilder);
		            ParseInt( dictionary , "awaken_level" , ref target.awaken_level, ref stringBuilder);
		            ParseString( dictionary , "awaken_drama" , ref target.awaken_drama, ref stringBuilder);
		            ParseInt( dictionary , "awaken_start_quest_id" , ref target.awaken_start_quest_id, ref stringBuilder);
		            ParseInt( dictionary , "name_text_id" , ref target.name_text_id, ref stringBuilder);
		            ParseString( dictionary , "nickname" , ref target.nickname, ref stringBuilder);
		            ParseString( dictionary , "nickname_awakening" , ref target.nickname_awakening, ref stringBuilder);
		            ParseString( dictionary , "description" , ref target.description, ref stringBuilder);
		            ParseInt( dictionary , "is_story_chara" , ref target.is_story_chara, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvHeroPersonalData. It only acts when stName is present.
        /// </summary>
        public static void ParseStruct_SvHeroPersonalData( Dictionary<string,object> dictionary , string stName , ref SvHeroPersonalData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvHeroPersonalData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvHeroPersonalData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvHeroPersonalData. An empty list gives an empty array.
        /// </summary>
        public static void ParseStructArray_SvHeroPersonalData( Dictionary<string,object> dictionary , string stName , ref SvHeroPersonalData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroPersonalData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvHeroPersonalData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroPersonalData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvHeroPersonalData. Inner lists may have different lengths.
        /// </summary>
        public static void ParseStructArrayArray_SvHeroPersonalData( Dictionary<string,object> dictionary , string stName , ref SvHeroPersonalData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroPersonalData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvHeroPersonalData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvHeroPersonalData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvHeroPersonalData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Id-keyed map of SvHeroPersonalData built from a list. Duplicate ids keep the later
        /// element.
        /// </summary>
        public static void ParseStructDictionary_SvHeroPersonalData( Dictionary<string,object> dictionary , string stName , ref Dictionary<int,SvHeroPersonalData> target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new Dictionary<int,SvHeroPersonalData>();
		        int count = 0;
		        foreach( var data in list ){
			        SvHeroPersonalData keyData = new SvHeroPersonalData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroPersonalData_Core( dataDictionary , ref keyData , ref stringBuilder );
			        // The record is stored only after all ten fields are parsed, so the map key is
			        // the final parsed id.
			        target[keyData.id] = keyData;
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Reads a hero growth type: an int growth_type plus a nested list under "level". The
        /// nested list is parsed into an array by ParseStructArray_SvHeroLevelData.
        /// </summary>
        private static void ParseStruct_SvHeroGrowthTypeData_Core( Dictionary<string,object> dictionary , ref SvHeroGrowthTypeData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "growth_type" , ref target.growth_type, ref stringBuilder);
		            // The nested parser follows the same key-check pattern. If "level" is absent,
		            // its "convert error level" goes into the same builder and target.level keeps
		            // the new instance's starting value.
		            ParseStructArray_SvHeroLevelData( dictionary , "level" , ref target.level, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvHeroGrowthTypeData. Its _Core call also parses the nested
        /// level array.
        /// </summary>
        public static void ParseStruct_SvHeroGrowthTypeData( Dictionary<string,object> dictionary , string stName , ref SvHeroGrowthTypeData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvHeroGrowthTypeData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvHeroGrowthTypeData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvHeroGrowthTypeData. Each element's own "level" list is parsed as
        /// part of that element.
        /// </summary>
        public static void ParseStructArray_SvHeroGrowthTypeData( Dictionary<string,object> dictionary , string stName , ref SvHeroGrowthTypeData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroGrowthTypeData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvHeroGrowthTypeData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroGrowthTypeData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvHeroGrowthTypeData. Every cell gets its own nested level array.
        /// </summary>
        public static void ParseStructArrayArray_SvHeroGrowthTypeData( Dictionary<string,object> dictionary , string stName , ref SvHeroGrowthTypeData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroGrowthTypeData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvHeroGrowthTypeData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvHeroGrowthTypeData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvHeroGrowthTypeData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Fills eleven rarity fields. Counts, caps and slot numbers are read as ints, and
        /// material_coefficient plus the four atk/hp/cannon coefficients are read as floats.
        /// </summary>
        private static void ParseStruct_SvHeroRarityData_Core( Dictionary<string,object> dictionary , ref SvHeroRarityData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "id" , ref target.id, ref stringBuilder);
		            ParseInt( dictionary , "levelcap" , ref target.levelcap, ref stringBuilder);
		            ParseFloat( dictionary , "material_coefficient" , ref target.material_coefficient, ref stringBuilder);
		            ParseInt( dictionary , "evolve_req_resource" , ref target.evolve_req_resource, ref stringBuilder);
		            ParseInt( dictionary , "evolve_req_num" , ref target.evolve_req_num, ref stringBuilder);
		            ParseFloat( dictionary , "atk_coefficient" , ref target.atk_coefficient, ref stringBuilder);
		            ParseFloat( dictionary , "hp_coefficient" , ref target.hp_coefficient, ref stringBuilder);
		            ParseFloat( dictionary , "cannon_skill_coefficient" , ref target.cannon_skill_coefficient, ref stringBuilder);
		            ParseFloat( dictionary , "cannon_interval_coefficient" , ref target.cannon_interval_coefficient, ref stringBuilder);
		            ParseInt( dictionary , "init_slot_num" , ref target.init_slot_num, ref stringBuilder);
		            ParseInt( dictionary , "max_slot_num" , ref target.max_slot_num, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvHeroRarityData. On a missing key nothing is assigned.
        /// </summary>
        public static void ParseStruct_SvHeroRarityData( Dictionary<string,object> dictionary , string stName , ref SvHeroRarityData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvHeroRarityData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvHeroRarityData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvHeroRarityData, in list order.
        /// </summary>
        public static void ParseStructArray_SvHeroRarityData( Dictionary<string,object> dictionary , string stName , ref SvHeroRarityData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroRarityData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvHeroRarityData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroRarityData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvHeroRarityData. Each row is sized from its own list.
        /// </summary>
        public static void ParseStructArrayArray_SvHeroRarityData( Dictionary<string,object> dictionary , string stName , ref SvHeroRarityData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroRarityData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvHeroRarityData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvHeroRarityData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvHeroRarityData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Id-keyed map of SvHeroRarityData, replacing any dictionary the caller passed in.
        /// </summary>
        public static void ParseStructDictionary_SvHeroRarityData( Dictionary<string,object> dictionary , string stName , ref Dictionary<int,SvHeroRarityData> target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new Dictionary<int,SvHeroRarityData>();
		        int count = 0;
		        foreach( var data in list ){
			        SvHeroRarityData keyData = new SvHeroRarityData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroRarityData_Core( dataDictionary , ref keyData , ref stringBuilder );
			        // Assignment, not Add, so a repeated id never throws. It replaces the earlier
			        // record instead.
			        target[keyData.id] = keyData;
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Fills an evolution record: an int id plus four float coefficients under the same key
        /// names the rarity record uses.
        /// </summary>
        private static void ParseStruct_SvHeroEvolutionData_Core( Dictionary<string,object> dictionary , ref SvHeroEvolutionData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "id" , ref target.id, ref stringBuilder);
		            ParseFloat( dictionary , "atk_coefficient" , ref target.atk_coefficient, ref stringBuilder);
		            ParseFloat( dictionary , "hp_coefficient" , ref target.hp_coefficient, ref stringBuilder);
		            ParseFloat( dictionary , "cannon_skill_coefficient" , ref target.cannon_skill_coefficient, ref stringBuilder);
		            ParseFloat( dictionary , "cannon_interval_coefficient" , ref target.cannon_interval_coefficient, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvHeroEvolutionData.
        /// </summary>
        public static void ParseStruct_SvHeroEvolutionData( Dictionary<string,object> dictionary , string stName , ref SvHeroEvolutionData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvHeroEvolutionData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvHeroEvolutionData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvHeroEvolutionData. The slot count equals the list count.
        /// </summary>
        public static void ParseStructArray_SvHeroEvolutionData( Dictionary<string,object> dictionary , string stName , ref SvHeroEvolutionData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroEvolutionData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvHeroEvolutionData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroEvolutionData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvHeroEvolutionData.
        /// </summary>
        public static void ParseStructArrayArray_SvHeroEvolutionData( Dictionary<string,object> dictionary , string stName , ref SvHeroEvolutionData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroEvolutionData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvHeroEvolutionData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvHeroEvolutionData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvHeroEvolutionData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Id-keyed map of SvHeroEvolutionData built from a list of records.
        /// </summary>
        public static void ParseStructDictionary_SvHeroEvolutionData( Dictionary<string,object> dictionary , string stName , ref Dictionary<int,SvHeroEvolutionData> target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new Dictionary<int,SvHeroEvolutionData>();
		        int count = 0;
		        foreach( var data in list ){
			        SvHeroEvolutionData keyData = new SvHeroEvolutionData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroEvolutionData_Core( dataDictionary , ref keyData , ref stringBuilder );
			        // The last record with a given id wins. For ids 1, 2, 1 the map has keys 1 and
			        // 2, and key 1 holds the third element.
			        target[keyData.id] = keyData;
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Fills a job change record. It is identified by hero_id rather than id, and it holds a
        /// nested item list under "materials".
        /// </summary>
        private static void ParseStruct_SvHeroJobChangeData_Core( Dictionary<string,object> dictionary , ref SvHeroJobChangeData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "hero_id" , ref target.hero_id, ref stringBuilder);
		            ParseInt( dictionary , "job_change_price" , ref target.job_change_price, ref stringBuilder);
		            ParseInt( dictionary , "job_level" , ref target.job_level, ref stringBuilder);
		            // The materials array is built by ParseStructArray_SvItemData with the same
		            // builder, so an absent "materials" key is reported as "convert error
		            // materials".
		            ParseStructArray_SvItemData( dictionary , "materials" , ref target.materials, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvHeroJobChangeData. Its nested materials array is built as
        /// part of _Core.
        /// </summary>
        public static void ParseStruct_SvHeroJobChangeData( Dictionary<string,object> dictionary , string stName , ref SvHeroJobChangeData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvHeroJobChangeData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvHeroJobChangeData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvHeroJobChangeData. Each element carries its own materials array.
        /// </summary>
        public static void ParseStructArray_SvHeroJobChangeData( Dictionary<string,object> dictionary , string stName , ref SvHeroJobChangeData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroJobChangeData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvHeroJobChangeData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvHeroJobChangeData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvHeroJobChangeData. Rows follow the outer list order.
        /// </summary>
        public static void ParseStructArrayArray_SvHeroJobChangeData( Dictionary<string,object> dictionary , string stName , ref SvHeroJobChangeData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvHeroJobChangeData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvHeroJobChangeData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvHeroJobChangeData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvHeroJobChangeData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Fills twelve crew fields: type ids, growth type, initial and maximum hp and atk, flags,
        /// and the string s_icon_prefab. Every field except s_icon_prefab is read with ParseInt.
        /// </summary>
        private static void ParseStruct_SvCrewData_Core( Dictionary<string,object> dictionary , ref SvCrewData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "id" , ref target.id, ref stringBuilder);
		            ParseInt( dictionary , "crew_type_id" , ref target.crew_type_id, ref stringBuilder);
		            ParseInt( dictionary , "unit_type_id" , ref target.unit_type_id, ref stringBuilder);
		            ParseInt( dictionary , "growth_type" , ref target.growth_type, ref stringBuilder);
		            ParseInt( dictionary , "init_hp" , ref target.init_hp, ref stringBuilder);
		            ParseInt( dictionary , "max_hp" , ref target.max_hp, ref stringBuilder);
		            ParseInt( dictionary , "init_atk" , ref target.init_atk, ref stringBuilder);
		            ParseInt( dictionary , "max_atk" , ref target.max_atk, ref stringBuilder);
		            ParseInt( dictionary , "serif_set_id" , ref target.serif_set_id, ref stringBuilder);
		            ParseInt( dictionary , "unique_flag" , ref target.unique_flag, ref stringBuilder);
		            ParseString( dictionary , "s_icon_prefab" , ref target.s_icon_prefab, ref stringBuilder);
		            ParseInt( dictionary , "enable_limitbreak" , ref target.enable_limitbreak, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvCrewData. It assigns a new instance only when stName exists.
        /// </summary>
        public static void ParseStruct_SvCrewData( Dictionary<string,object> dictionary , string stName , ref SvCrewData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvCrewData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvCrewData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Array wrapper for SvCrewData. A zero-element list gives a zero-length array.
        /// </summary>
        public static void ParseStructArray_SvCrewData( Dictionary<string,object> dictionary , string stName , ref SvCrewData[] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvCrewData[ list.Count ];
		        int count = 0;
		        foreach( var data in list ){
			        target[count] = new SvCrewData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvCrewData_Core( dataDictionary , ref target[count] , ref stringBuilder );
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Jagged wrapper for SvCrewData. A malformed inner element throws after earlier rows are
        /// already written.
        /// </summary>
        public static void ParseStructArrayArray_SvCrewData( Dictionary<string,object> dictionary , string stName , ref SvCrewData[][] target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var listArray = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new SvCrewData[ listArray.Count ][];
		        int count = 0;
		        foreach( var list in listArray ){
			        var listT = (System.Collections.Generic.List<object>)list;
			        target[count] = new SvCrewData[ listT.Count ];
			        int count2 = 0;
			        foreach( var data in listT ){
				        target[count][count2] = new SvCrewData();
				        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
				        ParseStruct_SvCrewData_Core( dataDictionary , ref target[count][count2] , ref stringBuilder );
				        count2++;
			        }
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Id-keyed map of SvCrewData built from the list under stName.
        /// </summary>
        public static void ParseStructDictionary_SvCrewData( Dictionary<string,object> dictionary , string stName , ref Dictionary<int,SvCrewData> target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        var list = (System.Collections.Generic.List<object>)dictionary[stName];
		        target = new Dictionary<int,SvCrewData>();
		        int count = 0;
		        foreach( var data in list ){
			        SvCrewData keyData = new SvCrewData();
			        var dataDictionary = (System.Collections.Generic.Dictionary<string,object>)data;
			        ParseStruct_SvCrewData_Core( dataDictionary , ref keyData , ref stringBuilder );
			        // Keyed by the parsed id after _Core runs, and duplicate ids overwrite.
			        // Records that share a default id collapse into one entry.
			        target[keyData.id] = keyData;
			        count++;
		        }
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

        /// <summary>
        /// Reads a crew growth type the same way as the hero growth type, with the nested "level"
        /// list parsed by ParseStructArray_SvCrewLevelData.
        /// </summary>
        private static void ParseStruct_SvCrewGrowthTypeData_Core( Dictionary<string,object> dictionary , ref SvCrewGrowthTypeData target , ref StringBuilder stringBuilder )
        {
		            ParseInt( dictionary , "growth_type" , ref target.growth_type, ref stringBuilder);
		            // Errors from the nested level parser go into the same builder, so one bad
		            // growth type can add lines for both its own key and "level".
		            ParseStructArray_SvCrewLevelData( dictionary , "level" , ref target.level, ref stringBuilder);
        }

        /// <summary>
        /// Single-record wrapper for SvCrewGrowthTypeData. A missing stName leaves target untouched
        /// and logs the key name.
        /// </summary>
        public static void ParseStruct_SvCrewGrowthTypeData( Dictionary<string,object> dictionary , string stName , ref SvCrewGrowthTypeData target, ref StringBuilder stringBuilder)
        {
	        if( dictionary.ContainsKey( stName ) ){
		        target = new SvCrewGrowthTypeData();
		        var dictionaryTemp = (System.Collections.Generic.Dictionary<string,object>)dictionary[stName];
		        ParseStruct_SvCrewGrowthTypeData_Core( dictionaryTemp , ref target , ref stringBuilder );
	        }else{
		        stringBuilder.AppendLine( "convert error " + stName );
	        }
        }

}
