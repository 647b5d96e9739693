/*
 * Placeholder panel used for any content type without its own panel. It shows three sub-menu
 * labels built from the current type, such as "test1Top", and logs the chosen index.
 */
using UnityEngine;

public class GuildUI_Kari : GuildUIContentBase
{

  protected override string BGName
  {
    get { return "bg_65.png"; }
  }
  protected override string CharaTexName
  {
    get { return string.Empty; }
  }

  public static GuildUIContentBase Create()
  {
    GameObject src = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_top_kari.prefab") as GameObject;
    GameObject go = GameObject.Instantiate(src);
    var content = go.GetComponent<GuildUIContentBase>();
    
    return content;
  }

  public override void Open()
  {
    base.Open();

    string[] test = new[] { "test1" + m_ui.m_current_content_type, "test2" + m_ui.m_current_content_type, "test3" + m_ui.m_current_content_type };
    m_ui.SetSubMenuList(test, OnChange);
  }

  public void OnChange(int i)
  {
    Debug.Log( i + "");
  }
}
