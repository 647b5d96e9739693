/// <summary>
/// Holds one settings record keyed by an integer ID: an active flag, a type, one placement ID per
/// mobile platform and an integer value. TextWrite writes the base record and then these fields in
/// a fixed order, and TextRead reads them back in that same order. The flag is stored as 0 or 1,
/// and the constructor treats any positive input as true.
/// </summary>
[System.Serializable]
public class TapjoySettingsData : IdRecord
{
	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		
		tw.WriteInt32 (System.Convert.ToInt32 (this.is_active));
		tw.WriteInt32 ((int)this.tapjoy_type);
		tw.WriteString (this.placement_id_ios);
		tw.WriteString (this.placement_id_android);
		tw.WriteInt32 (this.value);
	}
	
	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		
		this.is_active = System.Convert.ToBoolean (tr.ReadInt32());
		this.tapjoy_type = (TAPJOY_SETTINGS_TYPE)tr.ReadInt32();
		this.placement_id_ios = tr.ReadString ();
		this.placement_id_android = tr.ReadString ();
		this.value = tr.ReadInt32 ();
	}
	
	public TapjoySettingsData() : base((IdKey)null)
	{}
	
	public TapjoySettingsData(
		int _id,
		int is_active_,
		TAPJOY_SETTINGS_TYPE tapjoy_type_,
		string placement_id_ios_,
		string placement_id_android_,
		int value_
		) : base(new IdKey(_id))
	{
		this.is_active = (0 < is_active_);
		this.tapjoy_type = tapjoy_type_;
		this.placement_id_ios = placement_id_ios_;
		this.placement_id_android = placement_id_android_;
		this.value = value_;
	}
	
	public bool is_active;
	public TAPJOY_SETTINGS_TYPE tapjoy_type;
	public string placement_id_ios;
	public string placement_id_android;
	public int value;
}
