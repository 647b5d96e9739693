using UnityEngine;

/// <summary>
/// システムのルートオブジェクト
/// Root object of the system children (the "sound" node) for setups without a StaticManager;
/// BgmManager and SeManager parent their players under it.
/// </summary>
public class SystemRoot : SingletonBase<SystemRoot>
{
}
