/*
 * Runs the spending of one resource type (gold, food or time) as a sequence that ends in
 * EndInstruction. Consume asks ResourceConsumeManager whether enough is held. If so, it sends the
 * server request through ConnectBase or ends directly. If there is a shortfall within capacity,
 * the subclass offers a dialog that covers it with gems through a CpConsume child. Otherwise a
 * capacity guidance dialog is shown. EndInstruction may subtract the amount, calls the callback,
 * and resets the static ResourceConsumeOption flags. SetDialogContexts, SetConnection and
 * SetErrorHandler must be called before Consume to take effect.
 */
using UnityEngine;
using System;

/// <summary>
///		資材消費のベースクラス。
/// </summary>
public abstract class ResourceConsumeBase
{
	abstract public ConsumeType Type { get; }
	protected CpConsume			m_cp_consumer = null;

	/// <summary>
	/// This starts as true, so IsFinished is false until a sequence has ended.
	/// </summary>
	protected bool m_is_under_sequence = true;
	
	protected Action<bool> m_sequence_finished = null;

	protected UIDialogData m_dialog = null;
	
	protected ConnectBase	m_connecting = null;
	protected ServerWebRequestFunctions m_request = null;
	protected Action<bool, ServerWebResponse> m_responce = null;
	protected ServerWebAccessManager.ErrorMessageHandler m_err_handler;

	/// <summary>
	///		見積値。同期Requestが不調に終わった場合のエンドインストラクション用のストレージ
	/// </summary>
	private bool m_is_sync = false;
	/// <summary>
	/// The requested amount is kept so a sync server response can report it to EndInstruction.
	/// </summary>
	private int m_estimate_consume = 0;

	public bool IsFinished
	{
		// In async mode EndInstruction runs before the request completes, so IsConnecting keeps
		// this false until the response arrives.
		get { return m_is_under_sequence == false && this.IsConnecting == false; }
	}
	public bool IsConnecting
	{
		get { return m_connecting != null && m_connecting.IsConnecting; }
	}

	/// <summary>
	///		資材が不足しているが上限内の場合に呼ばれる。
	/// </summary>
	protected abstract void BeginShortageInstruction( int value );

	/// <summary>
	///		表示するdlgの内容を定義する。なければクラスデフォルトを使用する。
	/// </summary>
	public void SetDialogContexts( UIDialogData dialog )
	{
		m_dialog = dialog;
	}
	/// <summary>
	///	    ConnectBase連携のシーン向け。
	///		サーバからの値を得られるようにする。
	///		V3fromParam処理を渡す側で行ないたい場合に使用する。
	/// </summary>
	public void SetConnection( ServerWebRequestFunctions request, Action<bool, ServerWebResponse> responce = null, bool is_sync = true )
	{
		m_request = request;
		m_responce = responce;
		m_is_sync = is_sync;
	}
	/// <summary>
	///		ConnectBase連携を使用するシーン向け
	///		コネクションで指定したerror_handlerを用いる通信失敗時のエンドインストラクションを行う。
	/// </summary>
	public void SetErrorHandler( ServerWebAccessManager.ErrorMessageHandler err_handler )
	{
		m_err_handler = err_handler;
	}

	/// <summary>
	///		消費プロセスに入る時、最初に呼ばれる。ここでほとんどのキレッジを行う。
	/// </summary>
	public virtual void Consume( int value, Action<bool> callback = null )
	{
		m_sequence_finished = callback;
		m_is_under_sequence = true;

		m_estimate_consume = value;

		// The branch is chosen as follows: enough held leads to the request or direct end; short
		// but within capacity leads to BeginShortageInstruction; over capacity leads to the
		// guidance dialog.
		if( ResourceConsumeManager.HasEnough( this.Type, value ) == false )
		{
			//	不足だがキャパはある
			if( ResourceConsumeManager.IsUnderCapacity( this.Type, value ))
			{
				this.BeginShortageInstruction(value);
			}
			//量が足りない
			else
			{
				this.OpenGuidResourceCapacity(this.Type);
			}
		}
		else
		{
			//正常なので処理を行う
			if ( this.IsConnectionEnable() )
			{
				// In sync mode with a request, the sequence ends later in OnServerResponce. In
				// sync mode without a request, it ends at once with consume false and nothing is
				// subtracted. m_is_sync stays false until SetConnection is called.
				this.BeginConnection();
			}
			else if( m_is_sync)
			{
				/// Syncの場合は既にサーバーと通信している為、このままSequenceを終了する
				this.EndInstruction(false, 0);
			}

			///AsyncならSequence終了後にAsyncの処理を行わせる
			if ( m_is_sync == false )
			{
				// In async mode the amount is spent locally at once; without a request the caller's
				// response runs with success false and no response.
				if ( this.IsConnectionEnable() == false )
				{
					this.OnServerResponce(false, null );
				}
				// Without SetConnection this is the path taken: the amount is spent locally and
				// the callback receives true. With a request, this runs before the server answers.
				this.EndInstruction(true, value);
			}
		}
	}
	
	protected bool IsConnectionEnable()
	{
		return m_request != null;
	}
		

	/// <summary>
	///		消費プロセスが終わる時、最後に呼ばれる。ここでほとんどのキレッジを行う。
	/// </summary>
	protected virtual void EndInstruction( bool consume, int consume_value)
	{
		m_is_under_sequence = false;
		
		// Clearing s_auto_subtract before Consume leaves the subtraction to other code.
		if ( consume && ResourceConsumeOption.s_auto_subtract )
		{
			ResourceConsumeManager.Subtract( this.Type, consume_value );
		}
	
		if( m_sequence_finished != null )
		{
			// The callback is cleared before it runs, so it fires only once even if EndInstruction
			// is reached again.
			Action<bool> finished = m_sequence_finished;
			m_sequence_finished = null;
			finished( consume );
		}
	
		m_dialog = null;

		// All static options return to their defaults after every sequence, so options set before
		// Consume apply to that one sequence only.
		ResourceConsumeOption.Initialize();
	}
	
	/// <summary>
	/// Sync설정의 Connection을 통해서 ServerResponce을 통해서 자원 관리를 행한다.
	/// </summary>
	protected void BeginConnection()
	{
		m_connecting = new ConnectBase ();
		// s_userdata_pool is read at request time, before EndInstruction resets it.
		m_connecting.Request(m_request, OnServerResponce, ResourceConsumeOption.s_userdata_pool, m_is_sync, m_err_handler, null );
	}
	
	private void OnServerResponce( bool success, ServerWebResponse resp)
	{
		if( m_is_sync )
		{
			//消費の段階でreturnで帰ってきたので、endinstruction時のV3pを無効化する
			ResourceConsumeOption.s_auto_subtract = false;
			// The server's success flag becomes the sequence result, and the estimated amount is
			// passed along while auto subtract is off.
			this.EndInstruction(success, m_estimate_consume );
		}
		
		// In sync mode the sequence callback runs before the caller's response handler.
		if ( m_responce != null )
		{
			m_responce( success, resp );
		}
	}

	/// 足りない資材を大量に持っているか319　332のダイアログ
	public void OpenGuidResourceCapacity( ConsumeType resource )
	{
		if( resource == ConsumeType.Food ||resource == ConsumeType.Gold )
		{
			int ship_id = 0;
			// Ships at level 0 are skipped. If several resource ships match, the one enumerated
			// last wins.
			foreach( SvShipAllData ship in UserDataManager.Ships.Values )
			{
				if( ship.level == 0 ) continue;
				
				ClShipData cl_data = DataTableManager.GetData<ClShipData>(ship.ship_id);
				if( cl_data != null )
				{
					if( resource == ConsumeType.Food && cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD )
					{
						ship_id = ship.ship_id;
					}
					else if( resource == ConsumeType.Gold && cl_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD  )
					{
						ship_id = ship.ship_id;
					}
				}
			}
			
			// The icon's resource type is a cast: Food gives 1 and Gold gives 0.
			RESOURCE_TYPE res = (RESOURCE_TYPE)(resource == ConsumeType.Food ? 1 : 0 );

			// RAISE_RESOURCE_CAPA names the player's resource ship; RAISE_RESOURCE_CAPA_BEFORE_TUTO
			// is used when no such ship is found.
			if( ship_id != 0 )
			{
				SvShipData svdata = BaseDataManager.GetSvShipData(ship_id);

				UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.RAISE_RESOURCE_CAPA);
				string title = Localization.Get(dialog_data.title);
				string context = Localization.Get(dialog_data.context);
				// {ship} and {res} in the localized text are replaced with the ship name and the
				// resource icon tag.
				context = context.Replace("{ship}", svdata.ship_name).Replace("{res}", IconTagDef.Get_24( res ));
				title = title.Replace("{ship}", svdata.ship_name  );

				DialogMessage.Open(dialog_data.dialog_type, context, title,
				                   Localization.Get(dialog_data.btn_txt_accept), Localization.Get(dialog_data.btn_txt_deny), 
				                   null, ( rep ) =>{
						// Whichever button is pressed, the sequence ends with nothing spent.
						this.EndInstruction(false, 0);
				},
				                   NGUIText.Alignment.Left, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
			else
			{
				UIDialogData dialog_data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.RAISE_RESOURCE_CAPA_BEFORE_TUTO);
				string title = Localization.Get(dialog_data.title);
				string context = Localization.Get(dialog_data.context);
				context = context.Replace("{res}", IconTagDef.Get_24( res ));

				DialogMessage.Open(dialog_data.dialog_type, context, title,
				                   Localization.Get(dialog_data.btn_txt_accept), Localization.Get(dialog_data.btn_txt_deny), 
				                   null, ( rep ) =>{
						this.EndInstruction(false, 0);
					},
				                   NGUIText.Alignment.Left, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
			}
		}
		else
		{
			// Other types, such as Time, end at once with consume false.
			this.EndInstruction(false, 0);
		}
	}
}

///<summary>
/// 消費処理によって変わるのは以下の部分。
/// ダイアログ定型文
/// エンドインストラクション時のSE選定
/// In連携時の処理内容
/// </summary>
#region アタッチ用ゴールド

public class GoldConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Gold; } }

	protected override void BeginShortageInstruction( int value )
	{
		// The shortfall is converted to a gem cost. For example, needing 500 while holding 320
		// gives a fill of 180, which GetExchangeResult converts.
		int fill = value - UserDataManager.Param.gold;
		string str = Localization.Get("DIALOG_LESS_GOLD_CONTEXT");
		str = string.Format( str, SimFunc.GetResourcesStr( fill ) );

		m_fill_cp = ResourceConsumeManager.GetExchangeResult( ExchangeType.GOLD, fill );

		// A dialog passed through SetDialogContexts is used as given. Otherwise one is built with
		// the gem cost as the accept text.
		if( m_dialog == null )
		{
			m_dialog = new UIDialogData( Localization.Get("DIALOG_LESS_GOLD_TITLE"),
			                             str,
			                             DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr( m_fill_cp ), string.Empty );
		}

		DialogPossessResource.Open( m_dialog, null, OnDialogClosed, 3, 0, UserDataManager.Cp.cp_total, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true ) ;
	}

	private int m_fill_cp = 0;
	void OnDialogClosed( WindowResponse.Reply rep )
	{
		if ( rep == WindowResponse.Reply.Accept )
		{
			// On accept, a CpConsume child spends the gems using the same request and response
			// handler, with sync forced on. Its result comes back through OnGemShopClosed.
			m_cp_consumer = new CpConsume();

			//	ConnectBase経由の場合
			m_cp_consumer.SetConnection( m_request, m_responce, true );
			m_cp_consumer.SetErrorHandler(m_err_handler);
			
			m_cp_consumer.Consume( m_fill_cp, OnGemShopClosed );
		}
		else
		{
			this.EndInstruction(false, 0);
		}
	}

	void OnGemShopClosed( bool purchased )
	{
		if ( purchased )
		{
			// After a purchase, the player's current gold total is passed as the amount to
			// EndInstruction.
			this.EndInstruction( true, UserDataManager.Param.gold );
		}
		else{
			this.EndInstruction(false, 0);
		}
	}

	protected override void EndInstruction(bool consume, int consume_value )
	{
		// The spend SE plays only when no CpConsume child has been created on this object.
		if ( consume && m_cp_consumer == null )
		{
			ResourceConsumeManager.PlayConsumeSe(this.Type);
		}

		base.EndInstruction(consume, consume_value );
	}
}
#endregion


#region アタッチ用フード
public class FoodConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Food; } }

	protected override void BeginShortageInstruction( int value )
	{
		int fill = value - UserDataManager.Param.food;
		string str = Localization.Get("DIALOG_LESS_FOOD_CONTEXT");
		str = string.Format( str, SimFunc.GetResourcesStr( fill ) );

		m_fill_cp = ResourceConsumeManager.GetExchangeResult( ExchangeType.FOOD, fill );

		if( m_dialog == null )
		{
			m_dialog = new UIDialogData( Localization.Get("DIALOG_LESS_FOOD_TITLE"),
			                             str,
			                             DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr( m_fill_cp ), string.Empty );
		}

		DialogPossessResource.Open( m_dialog, null, OnDialogClosed, 3, 0, UserDataManager.Cp.cp_total, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true ) ;
	}

	private int m_fill_cp = 0;
	void OnDialogClosed( WindowResponse.Reply rep )
	{
		if ( rep == WindowResponse.Reply.Accept )
		{
			m_cp_consumer = new CpConsume();

			//	ConnectBase経由の場合
			m_cp_consumer.SetConnection( m_request, m_responce , true );
			
			// Unlike the gold variant, no error handler is passed to the child here.
			m_cp_consumer.Consume( m_fill_cp, OnGemShopClosed );
		}
		else 
		{
			this.EndInstruction(false, 0);
		}
	}

	void OnGemShopClosed( bool purchased )
	{
		if ( purchased )
		{
			this.EndInstruction( true, UserDataManager.Param.food );
		}
		else{
			this.EndInstruction(false, 0);
		}
	}

	protected override void EndInstruction(bool consume, int consume_value)
	{
		if ( consume && m_cp_consumer == null )
		{
			ResourceConsumeManager.PlayConsumeSe(this.Type);
		}
		base.EndInstruction (consume, consume_value );
	}
}
#endregion


#region アタッチ用時間
public class TimeConsume : ResourceConsumeBase
{
	public override ConsumeType Type { get { return ConsumeType.Time; } }

	protected override void BeginShortageInstruction( int value )
	{
		// The whole requested value is converted to gems, not a shortfall against a held amount.
		m_fill_cp = ResourceConsumeManager.GetExchangeResult( ExchangeType.TIME, value );

		string str = Localization.Get("DIALOG_COMPLETE_NOW_CONTEXT");
		str = string.Format( str, SimFunc.GetResourcesStr( m_fill_cp ) );

		if( m_dialog == null )
		{
			m_dialog = new UIDialogData( Localization.Get("DIALOG_COMPLETE_NOW_TITLE"), str,
			                             DialogBase.Type.Confirm, "<icon=font_gem_icon_32>" + SimFunc.GetResourcesStr( m_fill_cp ), string.Empty  );
		}

		DialogMessage.Open( m_dialog, null, OnDialogClosed, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
	}

	private int m_fill_cp = 0;
	void OnDialogClosed( WindowResponse.Reply rep )
	{
		if ( rep == WindowResponse.Reply.Accept )
		{
			m_cp_consumer = new CpConsume();

			//	ConnectBase経由の場合
			m_cp_consumer.SetConnection( m_request, m_responce, true );
			
			m_cp_consumer.Consume( m_fill_cp, OnGemShopClosed );
		}
		else 
		{
			this.EndInstruction(false, 0);
		}
	}

	void OnGemShopClosed( bool purchased )
	{
		// The amount is always 0, so nothing is subtracted even when the purchase succeeds. No SE
		// is played here, because this class does not override EndInstruction.
		this.EndInstruction( purchased, 0 );
	}
}
#endregion
