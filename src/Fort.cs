
/// <summary>
/// 要塞 (BTL_SHIP_TYPE.FORT / FORT_SUB)。動きは船と同じで、モデルは要塞のフォルダから読む (ShipBase.GetMdlPath)
/// </summary>
public class Fort : Ship
{
}
