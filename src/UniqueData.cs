/// <summary>
/// Defines value-equal key classes and keyed records for data tables. IdKey, PairIdKey and LevelKey
/// compare by their integer fields through Equals, ==, != and GetHashCode, so equal content means
/// equal keys. BinaryData fixes a TextWrite/TextRead pair, and IdRecord, PairIdRecord and
/// LevelRecord write their key first and read it back first. Each concrete record then appends its
/// own fields in one fixed order that its TextRead must consume identically. Parameterless
/// constructors pass a null key, which TextRead later replaces.
/// </summary>
public class IdKey : IPrimaryKey, System.IEquatable<global::IdKey>
{
  /// <summary>
  /// The only field that is compared and hashed, so two separate instances with the same id are
  /// equal.
  /// </summary>
  public int id;

  private IdKey()
  {
  }

  public IdKey(int id)
  {
    this.id = id;
  }

  public System.Boolean Equals(global::IdKey other)
  {
    // The cast to object compares references, so the overloaded == is not entered again.
    if ((object) other == (object) null)
      return false;
    return this.id == other.id;
  }

  public override System.Boolean Equals(System.Object obj)
  {
    if (obj == null)
      return false;
    // as gives null for any other type, PairIdKey and LevelKey included, so keys of different
    // classes are never equal.
    global::IdKey other = obj as global::IdKey;
    if ((object) other == (object) null)
      return false;
    return this.Equals(other);
  }

  public override System.Int32 GetHashCode()
  {
    // Matches Equals: equal ids always give equal hashes.
    return this.id.GetHashCode();
  }

  public override System.String ToString()
  {
    return string.Format("ID:{0}", (object) this.id);
  }

  public static bool operator ==(global::IdKey arg1, global::IdKey arg2)
  {
    // When either side is null, object.Equals returns true only if both are null.
    if ((object) arg1 == null || (object) arg2 == null)
      return object.Equals((object) arg1, (object) arg2);
    return arg1.Equals(arg2);
  }

  public static bool operator !=(global::IdKey arg1, global::IdKey arg2)
  {
    // The null-cast comparison goes through the == above, which handles nulls itself.
    if (arg1 == (global::IdKey) null || arg2 == (global::IdKey) null)
      return !object.Equals((object) arg1, (object) arg2);
    return !arg1.Equals(arg2);
  }
}

public class PairIdKey : IPrimaryKey, System.IEquatable<global::PairIdKey>
{
  /// <summary>
  /// A shared instance made by the private constructor, with both ids left at 0.
  /// </summary>
  public static PairIdKey instance = new PairIdKey();
  public int id_1;
  public int id_2;

  private PairIdKey()
  {
  }

  public PairIdKey(int id_1, int id_2)
  {
    this.id_1 = id_1;
    this.id_2 = id_2;
  }

  public System.Boolean Equals(global::PairIdKey other)
  {
    if ((object) other == (object) null)
      return false;
    // Both ids must match, and order matters: (1,2) and (2,1) are different keys.
    if (this.id_1 == other.id_1)
      return this.id_2 == other.id_2;
    return false;
  }

  public override System.Boolean Equals(System.Object obj)
  {
    if (obj == null)
      return false;
    global::PairIdKey other = obj as global::PairIdKey;
    if ((object) other == (object) null)
      return false;
    return this.Equals(other);
  }

  public override System.Int32 GetHashCode()
  {
    // XOR of the two ids: (1,2) and (2,1) both hash to 3, and any pair of equal ids hashes to 0;
    // Equals still tells such keys apart.
    return this.id_1.GetHashCode() ^ this.id_2.GetHashCode();
  }

  public override System.String ToString()
  {
    return string.Format("ID_1:{0} ID_2:{1}", (object) this.id_1, (object) this.id_2);
  }

  public static bool operator ==(global::PairIdKey arg1, global::PairIdKey arg2)
  {
    if ((object) arg1 == null || (object) arg2 == null)
      return object.Equals((object) arg1, (object) arg2);
    return arg1.Equals(arg2);
  }

  public static bool operator !=(global::PairIdKey arg1, global::PairIdKey arg2)
  {
    if (arg1 == (global::PairIdKey) null || arg2 == (global::PairIdKey) null)
      return !object.Equals((object) arg1, (object) arg2);
    return !arg1.Equals(arg2);
  }
}

public class LevelKey : IPrimaryKey, System.IEquatable<global::LevelKey>
{
  public int id;
  public int level;

  private LevelKey()
  {
  }

  public LevelKey(int id, int level)
  {
    this.id = id;
    this.level = level;
  }

  public System.Boolean Equals(global::LevelKey other)
  {
    if ((object) other == (object) null)
      return false;
    if (this.id == other.id)
      return this.level == other.level;
    return false;
  }

  public override System.Boolean Equals(System.Object obj)
  {
    if (obj == null)
      return false;
    global::LevelKey other = obj as global::LevelKey;
    if ((object) other == (object) null)
      return false;
    return this.Equals(other);
  }

  public override System.Int32 GetHashCode()
  {
    // Uses the same XOR scheme as PairIdKey, so id 5 at level 5 hashes to 0.
    return this.id.GetHashCode() ^ this.level.GetHashCode();
  }

  public override System.String ToString()
  {
    return string.Format("ID:{0} Level:{1}", (object) this.id, (object) this.level);
  }

  public static bool operator ==(global::LevelKey arg1, global::LevelKey arg2)
  {
    if ((object) arg1 == null || (object) arg2 == null)
      return object.Equals((object) arg1, (object) arg2);
    return arg1.Equals(arg2);
  }

  public static bool operator !=(global::LevelKey arg1, global::LevelKey arg2)
  {
    if (arg1 == (global::LevelKey) null || arg2 == (global::LevelKey) null)
      return !object.Equals((object) arg1, (object) arg2);
    return !arg1.Equals(arg2);
  }
}

[System.Serializable]
public abstract class BinaryData
{
  /// <summary>
  /// TextRead must consume exactly the values TextWrite produced, in the same order, or every later
  /// field is read out of step.
  /// </summary>
  public abstract void TextWrite(TextWriter tw);

  public abstract void TextRead(TextReader tr);
}

public abstract class IdRecord : BinaryData
{
  public IdKey key;

  /// <summary>
  /// Protected, so subclasses can build a record with no key and let TextRead set one.
  /// </summary>
  protected IdRecord()
  {
  }

  public IdRecord(IdKey key)
  {
    this.key = key;
  }

  public override void TextRead(TextReader tr)
  {
    // The key comes first, so subclasses call base.TextRead before reading their own fields.
    this.key = new IdKey(tr.ReadInt32());
  }

  public override void TextWrite(TextWriter tw)
  {
    tw.WriteInt32(this.key.id);
  }
}

public abstract class PairIdRecord : BinaryData
{
  public PairIdKey key;

  /// <summary>
  /// Private here, so subclasses must call the key-taking constructor, even if they pass null.
  /// </summary>
  private PairIdRecord()
  {
  }

  public PairIdRecord(PairIdKey key)
  {
    this.key = key;
  }

  public override void TextRead(TextReader tr)
  {
    // id_1 is read before id_2, matching the write order below.
    int id1 = tr.ReadInt32();
    int id2 = tr.ReadInt32();
    this.key = new PairIdKey(id1, id2);
  }

  public override void TextWrite(TextWriter tw)
  {
    tw.WriteInt32(this.key.id_1);
    tw.WriteInt32(this.key.id_2);
  }
}

public abstract class LevelRecord : BinaryData
{
  public LevelKey key;

  protected LevelRecord()
  {
  }

  public LevelRecord(LevelKey key)
  {
    this.key = key;
  }

  public override void TextRead(TextReader tr)
  {
    int id = tr.ReadInt32();
    int level = tr.ReadInt32();
    this.key = new LevelKey(id, level);
  }

  public override void TextWrite(TextWriter tw)
  {
    tw.WriteInt32(this.key.id);
    tw.WriteInt32(this.key.level);
  }
}

public class UIDialogData : IdRecord
{
  public string title;
  public string context;
  public DialogBase.Type dialog_type;
  public string btn_txt_accept;
  public string btn_txt_deny;
  public NGUIText.Alignment alignment;

  /// <summary>
  /// The null key is replaced when TextRead runs.
  /// </summary>
  public UIDialogData()
    : base((IdKey) null)
  {
  }

  /// <summary>
  /// Dialogs built in code get key 0 and left alignment, and btn_txt_deny defaults to null.
  /// </summary>
  public UIDialogData(string _title, string _context, DialogBase.Type _dialog_type, string _btn_txt_accept, string _btn_txt_deny = null)
    : base(new IdKey(0))
  {
    this.title = _title;
    this.context = _context;
    this.dialog_type = _dialog_type;
    this.btn_txt_accept = _btn_txt_accept;
    this.btn_txt_deny = _btn_txt_deny;
    this.alignment = NGUIText.Alignment.Left;
  }

  public UIDialogData(int _id, string _title, string _context, DialogBase.Type _dialog_type, string _btn_txt_accept, string _btn_txt_deny)
    : base(new IdKey(_id))
  {
    this.title = _title;
    this.context = _context;
    this.dialog_type = _dialog_type;
    this.btn_txt_accept = _btn_txt_accept;
    this.btn_txt_deny = _btn_txt_deny;
    this.alignment = NGUIText.Alignment.Left;
  }

  public override void TextRead(TextReader tr)
  {
    base.TextRead(tr);
    this.title = tr.ReadString();
    this.context = tr.ReadString();
    this.dialog_type = (DialogBase.Type) tr.ReadInt32();
    this.btn_txt_accept = tr.ReadString();
    this.btn_txt_deny = tr.ReadString();
    // Alignment is the last field, mirroring TextWrite.
    this.alignment = (NGUIText.Alignment) tr.ReadInt32();
  }

  public override void TextWrite(TextWriter tw)
  {
    base.TextWrite(tw);
    tw.WriteString(this.title);
    tw.WriteString(this.context);
    tw.WriteInt32((int) this.dialog_type);
    tw.WriteString(this.btn_txt_accept);
    tw.WriteString(this.btn_txt_deny);
    tw.WriteInt32((int) this.alignment);
  }
}

public class VoiceData : PairIdRecord
{
  public string sound_name;

  public VoiceData()
    : base((PairIdKey) null)
  {
  }

  public VoiceData(int id_1, int id_2, string sound_name)
    : base(new PairIdKey(id_1, id_2))
  {
    this.sound_name = sound_name;
  }

  public override void TextRead(TextReader tr)
  {
    base.TextRead(tr);
    this.sound_name = tr.ReadString();
  }

  public override void TextWrite(TextWriter tw)
  {
    base.TextWrite(tw);
    tw.WriteString(this.sound_name);
  }
}

public class CharaTexData
{
  public string tex_0;
  public string tex_1;

  public CharaTexData()
  {
  }

  public CharaTexData(string _tex_0, string _tex_1)
  {
    this.tex_0 = _tex_0;
    this.tex_1 = _tex_1;
  }
}

public class CharacterData : IdRecord
{
  public const string INVALID_TEXTURE_NAME = "-1";
  public const int INVALID_VOICE_SET_ID = -1;
  public const int INVALID_NICKNAME_ID = -1;
  public int id_name;
  public int id_voice_set;
  public string chara_bg_tex_path;
  public int no_voice_webgl;
  public CharaTexData[] chara_tex_data;

  public CharacterData()
    : base((IdKey) null)
  {
  }

  public CharacterData(int id, int id_name, CharaTexData[] chara_tex, int id_voice_set, string chara_bg_tex_path, int no_voice_webgl)
    : base(new IdKey(id))
  {
    this.id_name = id_name;
    this.chara_tex_data = chara_tex;
    this.id_voice_set = id_voice_set;
    this.chara_bg_tex_path = chara_bg_tex_path;
    this.no_voice_webgl = no_voice_webgl;
  }

  public override void TextRead(TextReader tr)
  {
    base.TextRead(tr);
    this.id_name = tr.ReadInt32();
    // Texture pairs are stored with a count first, then tex_0 and tex_1 for each entry, so two
    // entries take one int and four strings.
    int length = tr.ReadInt32();
    this.chara_tex_data = new CharaTexData[length];
    for (int index = 0; index < length; ++index)
    {
      this.chara_tex_data[index] = new CharaTexData();
      this.chara_tex_data[index].tex_0 = tr.ReadString();
      this.chara_tex_data[index].tex_1 = tr.ReadString();
    }
    this.id_voice_set = tr.ReadInt32();
    this.chara_bg_tex_path = tr.ReadString();
    this.no_voice_webgl = tr.ReadInt32();
  }

  public override void TextWrite(TextWriter tw)
  {
    base.TextWrite(tw);
    tw.WriteInt32(this.id_name);
    // Writes the count before the pairs so TextRead can size the array.
    tw.WriteInt32(this.chara_tex_data.Length);
    for (int index = 0; index < this.chara_tex_data.Length; ++index)
    {
      tw.WriteString(this.chara_tex_data[index].tex_0);
      tw.WriteString(this.chara_tex_data[index].tex_1);
    }
    tw.WriteInt32(this.id_voice_set);
    tw.WriteString(this.chara_bg_tex_path);
    tw.WriteInt32(this.no_voice_webgl);
  }

  /// <summary>
  /// Returns null when no CharacterData row has this id; otherwise returns the text looked up
  /// through id_name.
  /// </summary>
  public static string GetName(int chara_id)
  {
    CharacterData data = DataTableManager.GetData<CharacterData>(chara_id);
    if (data == null)
      return (string) null;
    return DataTableManager.GetText(data.id_name);
  }

  public enum CHARA_TEX_SIZE
  {
    LL_SIZE = 0,
    L_SIZE = 1,
    M_SIZE = 2,
    S_SIZE = 3,
    LL_BG = 4,
  }
}

public class CrewAccessoryData : PairIdRecord
{
  public int crew_type;
  public int skill_id;
  public CREW_ACCESSORY_POS pos;
  public int number;
  public int priority;

  public CrewAccessoryData()
    : base((PairIdKey) null)
  {
  }

  /// <summary>
  /// crew_type and skill_id form the pair key and are also kept as fields, so the stream holds them
  /// twice: once in the key and again after it.
  /// </summary>
  public CrewAccessoryData(int crew_type, int skill_id, CREW_ACCESSORY_POS pos, int number, int priority)
    : base(new PairIdKey(crew_type, skill_id))
  {
    this.crew_type = crew_type;
    this.skill_id = skill_id;
    this.pos = pos;
    this.number = number;
    this.priority = priority;
  }

  public override void TextRead(TextReader tr)
  {
    base.TextRead(tr);
    // These reads consume the second copy that follows the key.
    this.crew_type = tr.ReadInt32();
    this.skill_id = tr.ReadInt32();
    this.pos = (CREW_ACCESSORY_POS) tr.ReadInt32();
    this.number = tr.ReadInt32();
    this.priority = tr.ReadInt32();
  }

  public override void TextWrite(TextWriter tw)
  {
    base.TextWrite(tw);
    tw.WriteInt32(this.crew_type);
    tw.WriteInt32(this.skill_id);
    tw.WriteInt32((int) this.pos);
    tw.WriteInt32(this.number);
    tw.WriteInt32(this.priority);
  }
}

public class HelpExplainTex : IdRecord
{
  public const string PATH = "Assets/Download/Textures/Explain/JA/";
  public const string RESOURCES_PATH = "Assets/Resources/Textures/";
  public string[] names;

  public HelpExplainTex()
    : base((IdKey) null)
  {
  }

  public HelpExplainTex(int id, string[] names)
    : base(new IdKey(id))
  {
    this.names = names;
  }

  public override void TextRead(TextReader tr)
  {
    base.TextRead(tr);
    // Names are stored with a count first and then one string each.
    int length = tr.ReadInt32();
    this.names = new string[length];
    for (int index = 0; index < length; ++index)
      this.names[index] = tr.ReadString();
  }

  public override void TextWrite(TextWriter tw)
  {
    base.TextWrite(tw);
    tw.WriteInt32(this.names.Length);
    foreach (string name in this.names)
      tw.WriteString(name);
  }
}

public class IconTagData : PairIdRecord
{
  public string icon_name;

  public IconTagData()
    : base((PairIdKey) null)
  {
  }

  public IconTagData(int _item_type, int _item_id, string _icon_name)
    : base(new PairIdKey(_item_type, _item_id))
  {
    this.icon_name = _icon_name;
  }

  public override void TextRead(TextReader tr)
  {
    // One word of input is skipped before the pair key is read.
    tr.MoveNextWord();
    base.TextRead(tr);
    this.icon_name = tr.ReadString();
  }

  public override void TextWrite(TextWriter tw)
  {
  }
}

[System.Serializable]
public class ClItemData : IdRecord
{
  public string item_icon_name;
  public string item_icon_frame;
  public int item_def_id;
  public RESULT_ITEM_TYPE result_item_type;
  public bool sp_flag;
  public ITEM_NAME_TYPE name_type;
  public string name_id;
  public string explanation_id;

  public ClItemData()
    : base((IdKey) null)
  {
  }

  public ClItemData(int _id, string _item_icon_name, string _item_icon_frame, int _item_type, RESULT_ITEM_TYPE _result_item_type, int _sp_flag, ITEM_NAME_TYPE _name_type, string _name_id, string _explanation_id)
    : base(new IdKey(_id))
  {
    this.item_icon_name = _item_icon_name;
    this.item_icon_frame = _item_icon_frame;
    // _item_type is stored as item_def_id.
    this.item_def_id = _item_type;
    this.result_item_type = _result_item_type;
    // Any positive _sp_flag becomes true, and zero or negative becomes false; for example, 2 gives
    // true and -1 gives false.
    int num = 0 >= _sp_flag ? 0 : 1;
    this.sp_flag = num != 0;
    this.name_type = _name_type;
    this.name_id = _name_id;
    this.explanation_id = _explanation_id;
  }

  public override void TextWrite(TextWriter tw)
  {
    base.TextWrite(tw);
    tw.WriteString(this.item_icon_name);
    tw.WriteString(this.item_icon_frame);
    tw.WriteInt32(this.item_def_id);
    tw.WriteInt32((int) this.result_item_type);
    // Written as 1 or 0, which TextRead maps back to the same bool.
    tw.WriteInt32(this.sp_flag ? 1 : 0);
    tw.WriteInt32((int) this.name_type);
    tw.WriteString(this.name_id);
    tw.WriteString(this.explanation_id);
  }

  public override void TextRead(TextReader tr)
  {
    base.TextRead(tr);
    this.item_icon_name = tr.ReadString();
    this.item_icon_frame = tr.ReadString();
    this.item_def_id = tr.ReadInt32();
    this.result_item_type = (RESULT_ITEM_TYPE) tr.ReadInt32();
    // Uses the same rule as the constructor: only a positive value sets the flag.
    this.sp_flag = 0 < tr.ReadInt32();
    this.name_type = (ITEM_NAME_TYPE) tr.ReadInt32();
    this.name_id = tr.ReadString();
    this.explanation_id = tr.ReadString();
  }
}
