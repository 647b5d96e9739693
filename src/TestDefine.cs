/*
 * Static hooks and flags shared by test code: two handler delegates that take any arguments and
 * return an object, a test-mode switch, a return-value slot and two break flags, all starting null
 * or false.
 */
using UnityEngine;
// グローバルなデバッグ用のフラグ等を定義しておくクラス
// ただし、DEFINE文を使うべき場合もあるので 使い分け

public class TestDefine
{
	// 戻り値を求めるイベント。テスト中に入力や読み込みをかみついて待機するのにつかうデリゲート
	public delegate object TestEventHandler( params object[] args );

	// テストを続けるかを求めるイベント。というか入力待機？
	public static TestEventHandler TEST_CALLBACK = null;

	public static TestEventHandler TEST_DATA_TEXT_CALLBACK = null;

	// モードあるのかなコレ?
	public static bool TEST_MODE = false;

	// 戻り値(テスト戻り値オブジェクトの型はテストやハンドラによって違うのでdynamic)
	public static object TEST_RETURN_VALUE = null;

	// テスト中に不正な入力があったときにテストを中断させるためのフラグ
	public static bool TEST_BREAK_INVALID = false;

	// テストを中断するときにtrueにするフラグ
	public static bool TEST_BREAK_FLAG = false;
}
