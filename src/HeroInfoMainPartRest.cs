using UnityEngine;

/// <summary>
/// 基地メニュー左部
/// </summary>
public class HeroInfoMainPartRest : HeroInfoMainPart
{
}
