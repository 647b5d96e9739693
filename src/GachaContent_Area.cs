/// <summary>
/// Area content type whose update, apply and add methods do nothing, so any added pack is dropped.
/// </summary>
public class GachaContent_Area : GachaContentBase
{
	public override GachaTypeDef GachaContentType
	{
		get
		{
			return GachaTypeDef.Area;
		}
	}

	public override void UpdateContent()
	{
	}

	public override void ApplyGachaPack()
	{
	}

	public override void AddGachaPack(SvGachaPack pack)
	{
	}
}
