/*
 * Tells DataTableLoader to read motion_data.txt as BtlMotionData records.
 */
using System;
using System.Collections.Generic;

public class SimTblLoad : DataTableLoader
{
    private Dictionary<string, Type> def = new Dictionary<string, Type>()
    {
        { "motion_data.txt", typeof( BtlMotionData ) },
    };

    public override Dictionary<string, Type> DataDefine { get { return def; } }
}
