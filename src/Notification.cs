using UnityEngine;
using System;
using System.Runtime.InteropServices;	// iOSタグ用

#if UNITY_IPHONE
using NotificationServices = UnityEngine.iOS.NotificationServices;
using LocalNotification = UnityEngine.iOS.LocalNotification;
#endif

/// <summary>
/// プッシュ通知情報を保持するクラス。
/// 主にLocalNotificationPluginのLocalNotificationクラスの代替。
/// LocalNotificationPluginのjarライブラリを今後使わなくなる場合は
/// 削除しても構わない
/// </summary>
public class Notification{
	
	private string _id;
	private string _title;
	private string _body;
	private DateTime _fireDate;
	private int _year;
	private int _month;
	private int _day;
	private int _hour;
	private int _minuite;
	private int _second;
	
	/// <summary>
	/// 通知のインスタンスを生成する
	/// </summary>
	/// <param name='id'>
	/// 通知のキーとなるID
	/// </param>
	/// <param name='title'>
	/// 通知のタイトル
	/// </param>
	/// <param name='body'>
	/// 通知の本文
	/// </param>
	/// <param name='fireDate'>
	/// 通知を実行する日時
	/// </param>
	public Notification(string id, string title, string body, DateTime fireDate){
		this._id = id;
		this._title = title;
		this._body = body;
		this._fireDate = fireDate;
		this._year = fireDate.Year;
		this._month = fireDate.Month;
		this._day = fireDate.Day;
		this._hour = fireDate.Hour;
		this._minuite = fireDate.Minute;
		this._second = fireDate.Second;
	}
	
	/// <summary>
	/// 通知のキーとなるIDを取得する
	/// </summary>
	/// <value>
	/// 通知のキーとなるID
	/// </value>
	public string ID{
		get {return this._id;}
	}
	
	/// <summary>
	/// 通知のタイトルを取得する
	/// </summary>
	/// <value>
	/// 通知のタイトル
	/// </value>
	public string Title{
		get {return this._title;}
	}
	
	/// <summary>
	/// 通知の本文を取得する
	/// </summary>
	/// <value>
	/// 通知の本文
	/// </value>
	public string Body{
		get {return this._body;}
	}
	
	/// <summary>
	/// 通知をする日時を取得する
	/// </summary>
	/// <value>
	/// 通知を実行する日時
	/// </value>
	public DateTime FireDate{
		get {return this._fireDate;}
	}
	
	/// <summary>
	/// 通知を行う年を取得する
	/// </summary>
	/// <value>
	/// 通知を行う西暦年
	/// </value>
	public int Year{
		get {return this._year;}
	}
	
	/// <summary>
	/// 通知を行う月を取得する
	/// </summary>
	/// <value>
	/// 通知を行う月
	/// </value>
	public int Month{
		get {return this._month;}
	}
	
	/// <summary>
	/// 通知を行う日を取得する
	/// </summary>
	/// <value>
	/// 通知を行う日
	/// </value>
	public int Day{
		get {return this._day;}
	}
	
	/// <summary>
	/// 通知を行う時間を取得する
	/// </summary>
	/// <value>
	/// 通知を行う時間
	/// </value>
	public int Hour{
		get {return this._hour;}
	}
	
	/// <summary>
	/// 通知を行う分を取得する
	/// </summary>
	/// <value>
	/// 通知を行う分
	/// </value>
	public int Minuite{
		get {return this._minuite;}
	}
	
	/// <summary>
	/// 通知を行う秒を取得する
	/// </summary>
	/// <value>
	/// 通知を行う秒
	/// </value>
	public int Second{
		get {return this._second;}
	}
}

/// <summary>
/// 通知を生成するビルダークラス
/// </summary>
public class NotificationBuilder{
	
	private string notificationId;
	private string notificationtitle;
	private string notificationBody;
	private DateTime fireDate;
	
	/// <summary>
	/// 通知を生成するビルダーのインスタンスを生成する
	/// </summary>
	/// <param name='notificationId'>
	/// 通知のキーとなるID
	/// </param>
	/// <param name='notificationTitle'>
	/// 通知のタイトル
	/// </param>
	/// <param name='notificationBody'>
	/// 通知の本文
	/// </param>
	/// <param name='fireDate'>
	/// 通知を実行する日時
	/// </param>
	public NotificationBuilder(string notificationId, string notificationTitle, string notificationBody, DateTime fireDate){
		this.notificationId = notificationId;
		this.notificationtitle = notificationTitle;
		this.notificationBody = notificationBody;
		this.fireDate = fireDate;
	}
	
	/// <summary>
	/// 指定されたプロパティを基に、通知を生成する
	/// </summary>
	/// <returns>
	/// 指定されたプロパティを元に生成した通知
	/// </returns>
	public Notification Build(){
		Notification notification = new Notification(notificationId, notificationtitle, notificationBody, fireDate);
		
		return notification;
	}
}

/// <summary>
/// ローカル通知で、Objective-Cを呼び出すプラグインのラッパークラス
/// </summary>
public class Notifications{
	
	/// <summary>
	/// 通知を登録する
	/// </summary>
	/// <returns>通知ID</returns>
	/// <param name="notification_id">拡張キー</param>
	/// <param name="title">アプリケーションタイトル</param>
	/// <param name="body">送信メッセージ</param>
	/// <param name="delay">待ち時間（秒単位）</param>
	[DllImport ("__Internal")]
	private static extern int _setUpLocalNotification(string notification_id, string title, string body, long delay);
	
	/// <summary>
	///すべての通知を解除する
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _cancelAllNotification();
	
#if UNITY_ANDROID
	private static AndroidJavaClass localNotifHandlerClass = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.LocalNotificationHandler");
#endif
	
	/// <summary>
	/// 通知を登録する
	/// </summary>
	/// <param name="notification">登録したい通知</param>
	public static void scheduleNotification(Notification notification){
#if UNITY_IPHONE && !DEBUG_NO_ASSIST_ANDROID_IOS_PLUGIN
		int localNotificationId = -1;
		localNotificationId = _setUpLocalNotification(notification.ID, notification.Title, notification.Body, getDelaySecond(notification.FireDate));
#endif
		
#if UNITY_ANDROID && !DEBUG_NO_ASSIST_ANDROID_IOS_PLUGIN
		localNotifHandlerClass.CallStatic("scheduleNotification",
			notification.Year,
			notification.Month,
			notification.Day,
			notification.Hour,
			notification.Minuite,
			notification.Second,
			notification.ID,
			notification.Title,
			notification.Body
		); 
#endif
	}
	
	/// <summary>
	/// 登録済みの通知をすべて取り消す
	/// </summary>
	public static void cancelAllNotification(){
#if UNITY_IPHONE && !DEBUG_NO_ASSIST_ANDROID_IOS_PLUGIN
		_cancelAllNotification();
#endif
		
#if UNITY_ANDROID && !DEBUG_NO_ASSIST_ANDROID_IOS_PLUGIN
		localNotifHandlerClass.CallStatic("clearAll");
#endif
	}
}
