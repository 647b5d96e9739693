/*
 * Advances a Procedure each frame from Init to WaitInit to CheckUnprocessedTransaction. It starts
 * the purchase controller only after tutorial progress reaches 16, waits until the controller is
 * prepared, and sets IsPurchaseReady once the native store reports no pending transactions.
 */
using System;

public class InAppPurchaseInitMain : SingletonBase<InAppPurchaseInitMain>
{
    private Procedure m_Proc = new Procedure();

    public bool IsPurchaseReady
    {
        get;
        set;
    }

    private void Start()
    {
        m_Proc.Func = Init;
    }

    private void Update()
    {
        m_Proc.Execute();
    }

    protected override void OnSingletonAwake()
    {
        this.IsPurchaseReady = false;
    }

    protected override void OnSingletonDestroy()
    {
    }

    private void SendCompleteFadein()
    {
    }

    private void SendCompleteConnect()
    {
    }

    private void SendCompleteAssetBundle()
    {
    }

    private void SendCompleteFadeout()
    {
    }

    private void SendMessageBack()
    {
    }

    private void Init()
    {
        // チュートリアルが終わるまでは無視
        if (SingletonBase<LoginMain>.Instance.tutorialData.intro_progress < 16)
        {
            // Init runs again each frame: a progress of 15 returns here, and 16 continues.
            return;
        }

        SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();
        m_Proc.Func = WaitInit;
    }

    private void WaitInit()
    {
        if (SingletonBase<InAppPurchaseControl>.Instance.IsPrepared())
        {
            m_Proc.Func = CheckUnprocessedTransaction;
        }
    }

    private void CheckUnprocessedTransaction()
    {
        // 未処理のトランザクションIDがなければ準備完了
        if (SingletonBase<InAppPurchaseControl>.Instance.GetTransactionNum() <= 0)
        {
            IsPurchaseReady = true;
            m_Proc.Func = null;
        }
    }
} // class InAppPurchaseInitMain
