/*
 * Makes a UILabel alternate between two texts by driving its TweenColor back and forth. The
 * forward pass fades the label to clear. Its finish callback then swaps the text and the tween's
 * start colour, and plays the tween in reverse back to that colour. When the reverse pass ends, a
 * timer is started. The owner's per-frame Update call plays forward again once that timer is
 * reached. ResetTweenDefault undoes this by restoring the captured tween settings and detaching
 * the callback.
 */
using System;
using UnityEngine;

/// <summary>
///テキストを切り替えながら演出を行うためのクラス
/// </summary>
public class AlternatingText
{
    private string txt_1;
    private string txt_2;

	/// <summary>
	/// txt_1_col is read from the label at construction and txt_2_col is passed in. After each swap
	/// one of them becomes tween.from, so the reverse pass ends in the new text's colour.
	/// </summary>
	private Color txt_1_col;
	private Color txt_2_col;

    private UILabel label;
    private TweenColor tween;

	/// <summary>
	/// These are captured before ResetToBeginning overwrites to and duration, so that
	/// ResetTweenDefault can put them back.
	/// </summary>
	private Color default_to;
	private Color default_from;
	private float default_duration;

	//テキストアニメーションにかかる時間
	private Drama.TimeCounter timer;

	/// <summary>
	/// One instance is kept so that SetOnFinished and RemoveOnFinished are given the same delegate.
	/// </summary>
	private EventDelegate finish_callback;


    /// <summary>
    /// 差し替えるテキストを指定する
    /// </summary>
    /// <param name="txt_1">切り替え元のテキスト</param>
    /// <param name="txt_2">切り替え先のテキスト</param>
    /// <param name="label">テキストが表示されているラベル</param>
    /// <param name="tween">ラベルに付属しているTweenColor</param>
    public AlternatingText(string txt_1, string txt_2, Color txt_2_col , UILabel label, TweenColor tween)
    {
        this.txt_1 = txt_1;
        this.txt_2 = txt_2;
        this.label = label;
        this.tween = tween;
		this.txt_1_col = label.color;
		this.txt_2_col = txt_2_col;

		// Starting on txt_1 lets SwitchText's equality check match on the first swap.
		this.label.text = txt_1;

		//リセットしたときに元に戻すのに使いたいので先に取っておきます
		default_to = this.tween.to;
		default_from = this.tween.from;
		default_duration = this.tween.duration;

		finish_callback = new EventDelegate(OnTweenFinish);

		//演出初期化
		ResetToBeginning();
    }

    /// <summary>
    /// Tweenが再生終了した時に呼び出される
    /// </summary>
    private void OnTweenFinish() {
        //Forwardが終わったらラベルのテキストを変更する
        if (tween.direction == AnimationOrTween.Direction.Forward) {
            // The label is fully clear at this point, so the text change is not visible.
            SwitchText();
            //Forwardが終わったらReverseする
            tween.PlayReverse();
        }
        //Reverseが終わったらタイマーでちょっと待ってから、次のForwardを再生する準備を行う
        else if (tween.direction == AnimationOrTween.Direction.Reverse) {
            //Forwardのストップからちょっと待ってから再生する
			timer = new Drama.TimeCounter(1.2f, false);
        }
    }

    /// <summary>
    /// ラベルのテキストを切り替える
    /// </summary>
    private void SwitchText() {
        // Texts are matched by value. If the label holds neither text, nothing changes and
        // tween.from keeps its colour.
        if (label.text == txt_1) {
            label.text = txt_2;

			//色も変更しておく
			tween.from = txt_2_col;
		}
		else if (label.text == txt_2) {
			label.text = txt_1;

			//色も
			tween.from = txt_1_col;
		}
    }

    /// <summary>
    /// 外部から再生を開始、切り替え元のテキストに切り替える
    /// </summary>
    /// <remarks>テキストを二つ表示する状態にし、TweenColorの再生を開始する</remarks>
    public void ResetToBeginning() {
        tween.to = Color.clear;
        tween.duration = 0.5f;
        // Once makes each direction end and raise the finish callback that drives the cycle.
        tween.style = UITweener.Style.Once;
		tween.ResetToBeginning();

		tween.enabled = true;
        tween.SetOnFinished(finish_callback);
    }

	/// <summary>
	/// tweenの設定を初期値に
	/// </summary>
	public void ResetTweenDefault()
	{
		tween.style = UITweener.Style.PingPong;
		tween.to = default_to;
		tween.from = default_from;
		tween.duration = default_duration;
		// Sampling at 0 applies the restored from colour immediately instead of waiting for the
		// tween to play.
		tween.Sample(0f, false);

		tween.enabled = true;
		label.text = txt_1;
		tween.RemoveOnFinished(finish_callback);

	}

	/// <summary>
	/// This must be called every frame by the owner, otherwise the timer is never checked and the
	/// cycle stops after a reverse pass.
	/// </summary>
	public void Update() {
		//演出用に作っていたタイマー計測が完了したら演出開始
		if (timer != null && timer.IsReached == true)
		{
			tween.PlayForward();
			// Clearing the timer makes PlayForward run only once per wait.
			timer = null;
		}
	}

}
