/*
 * Scrolls a single-line label to the left in three phases. It slides in quickly up to moveWidth
 * minus stopPosMargin, pauses for stopSec seconds, then slides out at moveAmountPerSec. Once the
 * total distance reaches moveDest, it restarts from position zero. moveWidth comes from the
 * inspector or from the screen width converted into UIRoot units.
 */
using UnityEngine;

public class UIMarqee : MonoBehaviour {

    enum MovePhase
    {
        In,
        Stop,
        Out,
    }

    [SerializeField]
    UILabel m_label = null;
    [SerializeField]
    Camera uiCamera;
    [SerializeField]
    float setMoveWidth = 0;//Inspectorで設定するサイズ
    UIRoot uiRoot;
    float moveWidth = 0;
    public float moveAmountPerSec = 100;
    [SerializeField]
    float extraMove = 100;//文字列の右端がカメラのポートからはみ出る距離。
    [SerializeField]
    float initMoveAmount = 1000;
    [SerializeField]
    float stopPosMargin = 20;
    [SerializeField]
    float stopSec = 3;

    float moved = 0;
    float moveDest = 0;
    float stopped = 0;

    MovePhase phase;

    /// <summary>
    /// Lets a SetText call made before Awake or Start keep its text and stay enabled.
    /// </summary>
    bool is_set_text = false;

    void Awake()
    {
        if(!is_set_text)
        {
            m_label.text = string.Empty;
        }
        
        m_label.cachedTransform.localPosition = Vector3.zero;
        m_label.pivot = UIWidget.Pivot.Left;
        m_label.overflowMethod = UILabel.Overflow.ResizeFreely;

        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        }
    }

    // Use this for initialization
    void Start()
    {
        InitMoveWidth();

        if(!is_set_text)
        {
            this.enabled = false;
        }
	}

    void InitMoveWidth()
    {
        if (setMoveWidth > 0)
        {
            moveWidth = setMoveWidth;
        }
        else
        {
            moveWidth = CalcScreenWidth(Screen.width);
        }
    }

    float CalcScreenWidth(float width)
    {
        uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        // Converts pixels to UIRoot units, e.g. activeHeight 720, Screen.height 1080 and width
        // 1920 give 1280.
        width = (float)uiRoot.activeHeight / (float)Screen.height * width;
        return width;
    }

    public void SetText(string text)
    {
        is_set_text = true;

        //ME_ESTOP_ERRORは改行があると開始位置がおかしくなるので、１行にしておく。
        text = text.Replace('\n', ' ').Replace('\r', ' ');
        m_label.text = text;
        m_label.MakePixelPerfect();
        m_label.cachedTransform.localPosition = Vector3.zero;


        // SetText can run before Start, so the width is computed here if it is still unset.
        if (moveWidth == 0)
        {
            InitMoveWidth();
        }
        
        // e.g. moveWidth 1280, label width 400 and extraMove 100 give 1780 units of travel before
        // the restart.
        moveDest = moveWidth + m_label.width + extraMove;
        moved = 0;
        stopped = 0;
        this.enabled = true;
        phase = MovePhase.In;
    }

	void Update()
    {
        // The end-of-travel check comes before the phase dispatch, so a restart can happen from
        // any phase.
        if (moveDest <= moved)
        {
            m_label.cachedTransform.localPosition = Vector3.zero;
            moved = 0;
            phase = MovePhase.In;
        }
        else if (phase == MovePhase.In)
        {
            MoveIn();
        }
        else if (phase == MovePhase.Stop)
        {
            MoveStop();
        }
        else if (phase == MovePhase.Out)
        {
            MoveOut();
        }
	}

    void MoveIn()
    {
        moved += Time.deltaTime * initMoveAmount;
        if (moved >= moveWidth - stopPosMargin)
        {
            // Clamped so the pause position is exact even after a large frame step.
            moved = moveWidth - stopPosMargin;
            phase = MovePhase.Stop;
        }
        m_label.cachedTransform.localPosition = moved * Vector3.left;
    }

    void MoveStop()
    {
        // Uses scaled deltaTime, so the pause stretches or stops with Time.timeScale.
        stopped += Time.deltaTime;
        if(stopped >= stopSec)
        {
            phase = MovePhase.Out;
            stopped = 0;
        }
    }

    void MoveOut()
    {
        moved += Time.deltaTime * moveAmountPerSec;
        m_label.cachedTransform.localPosition = moved * Vector3.left;
    }

}
