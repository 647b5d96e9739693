/*
 * Plain holder of two integer ids and a list; datas starts null.
 */
using System.Collections.Generic;

public class UnitCommuDataList {
	public int serif_set_id
		;
	public int commu_type;
	public List<SvUnitCommuData> datas;
}
