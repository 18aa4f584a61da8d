/*
 * Runs the in-app purchase flow as a state machine that Update advances once per frame. Init
 * starts it: the shop list is fetched from the server into PayShopData, the store purchaser is
 * initialised, and any incomplete transaction is re-sent to the server before the flow idles in
 * WAIT. Buy starts a store purchase. The store callbacks OnProcessPurchase and OnPurchaseFailed
 * then move state_ to API_WAIT, CANCEL or ERROR_WINDOW, and Update finishes each case. Callers
 * poll the static Done, IsReady and IsBuy flags.
 */
using Garrimex;
using UnityEngine;
using UnityEngine.Purchasing;
using Web;
namespace IAP
{
    public static class InAppPurchase
    {
        enum State : int
        {
            NONE,
            START,
            SHOPLIST_INIT,
            PURCHASER_INIT,
            RESTORE,
            WAIT,
            ERROR_WINDOW,
            SCENE_CHANGE,
            SCENE_CHANGE_FADE,
            CANCEL,
            API_WAIT,
        }
        /// <summary>
        /// Update does nothing while state_ is START, so nothing happens until Init is called.
        /// </summary>
        static State state_ = State.START;
        /// <summary>
        /// Error dialog created by OnPurchaseFailed; the ERROR_WINDOW state polls its Done flag.
        /// </summary>
        static Popup.OneWindow win1_;
        static Popup.TwoWindow win2_;
        /// <summary>
        /// Scene loaded once the error dialog has closed and the fade-out has finished;
        /// OnPurchaseFailed sets it to "Restart".
        /// </summary>
        static string jump_;
        /// <summary>購入処理完了フラグ｜true完了 false処理中</summary>
        public static bool Done { get; private set; }
        /// <summary>課金の準備ができたら true</summary>
        public static bool IsReady { get; private set; }
        /// <summary>購入に成功したら true</summary>
        public static bool IsBuy { get; private set; }
        /// <summary>
        /// Non-null only while SHOPLIST_INIT is waiting for the shop list reply; the first frame
        /// creates it and later frames poll it.
        /// </summary>
        static ApiGetPayShopList api_get_pay_shop_list_;
        /// <summary>
        /// Server call for the current or restored purchase. While it is non-null,
        /// OnProcessPurchase ignores new store reports.
        /// </summary>
        static ApiPurchase api_purchase_;

        /// <summary>
        /// Restarts the flow from the shop-list fetch. It clears both purchaser flags so
        /// PURCHASER_INIT initialises the store again, and IsReady stays false until a restore or
        /// the first arrival in WAIT.
        /// </summary>
        public static void Init ()
        {
            state_ = State.SHOPLIST_INIT;
            Purchaser.InitializeStart = false;
            Purchaser.InitializeFinish = false;
            IsReady = false;
        }
        /// <summary>課金処理開始</summary>
        public static void Buy (string label)
        {
            // Buy acts only when setup is complete and state_ is WAIT; otherwise it returns and
            // leaves Done and IsBuy as they were.
            if (!IsReady)
            {
                return;
            }
            if (state_ != State.WAIT)
            {
                return;
            }
            // The store product ID is looked up by shop label. Done drops to false until Update or
            // a failure callback finishes the purchase.
            Purchaser.Buy (PayShopData.GetData (label).ProductID);
            Icon.Active = true;
            Done = false;
            IsBuy = false;
        }
        public static void Update ()
        {
            switch (state_)
            {
                case State.START:
                    break;
                case State.SHOPLIST_INIT:
                    if (api_get_pay_shop_list_ == null)
                    {
                        api_get_pay_shop_list_ = new ApiGetPayShopList ();
                    }
                    else if (api_get_pay_shop_list_.Done)
                    {
                        // The reply's list is added to PayShopData before the store is
                        // initialised, so shop labels resolve to product IDs before Buy is first
                        // allowed.
                        PayShopData.AddData (api_get_pay_shop_list_.Result.list);
                        api_get_pay_shop_list_ = null;
                        state_ = State.PURCHASER_INIT;
                    }
                    break;
                case State.PURCHASER_INIT:
                    // Calls Purchaser.Init while InitializeStart is false, then waits for
                    // InitializeFinish; the loading icon stays on meanwhile.
                    if (!Purchaser.InitializeStart)
                    {
                        Icon.Active = true;
                        Purchaser.Init ();
                    }
                    else if (Purchaser.InitializeFinish)
                    {
                        Icon.Active = false;
                        // 前回購入途中のデータがあったらリストアする
                        Purchaser.TransactionKey td = Purchaser.GetIncompleteTransaction ();
                        // With a leftover transaction, IsReady stays false through RESTORE. Until
                        // the server has processed it, Buy and OnProcessPurchase therefore ignore
                        // new purchases.
                        if (td != null)
                        {
                            Done = false;
                            IsBuy = false;
                            api_purchase_ = new ApiPurchase (td);
                            state_ = State.RESTORE;
                        }
                        else
                        {
                            IsReady = true;
                            Done = true;
                            IsBuy = false;
                            state_ = State.WAIT;
                        }
                    }
                    break;
                case State.RESTORE:
                    // CompleteApiPurchase has already returned state_ to WAIT with IsBuy true;
                    // setting IsReady afterwards opens the shop.
                    if (api_purchase_.Done)
                    {
                        CompleteApiPurchase ();
                        IsReady = true;
                    }
                    break;
                case State.WAIT:
                    break;
                case State.API_WAIT:
                    if (api_purchase_.Done)
                    {
                        CompleteApiPurchase ();
                    }
                    break;
                case State.ERROR_WINDOW:
                    // Once the dialog is closed, the purchase is marked finished and not bought,
                    // Main.Pause is cleared, and the flow heads for the jump_ scene instead of
                    // WAIT.
                    if (win1_.Done)
                    {
                        api_purchase_ = null;
                        Done = true; // 購入処理完了フラグ
                        IsBuy = false;
                        Main.Pause = false;
                        win1_ = null;
                        state_ = State.SCENE_CHANGE;
                    }
                    break;
                case State.SCENE_CHANGE:
                    Fade.Out (0.5f);
                    state_ = State.SCENE_CHANGE_FADE;
                    break;
                case State.SCENE_CHANGE_FADE:
                    // Fade.Check returning false is treated as the fade-out having finished.
                    if (!Fade.Check ())
                    {
                        GameManager.LoadScene (jump_);
                    }
                    break;
                // User cancellation returns to WAIT with Done true and IsBuy false, so callers see
                // a finished, unsuccessful purchase.
                case State.CANCEL:
                    api_purchase_ = null;
                    Done = true; // 購入処理完了フラグ
                    IsBuy = false;
                    state_ = State.WAIT;
                    break;
            }
        }
        /// <summary>(UnityIAP)購入失敗時処理</summary>
        public static void OnPurchaseFailed (PurchaseFailureReason p)
        {
            // The loading icon is hidden for every reason. The listed store errors lead to the
            // error dialog, UserCancelled leads to CANCEL, and any other reason leaves state_
            // unchanged.
            Icon.Active = false;
            string error = string.Empty;
            switch (p)
            {
                case PurchaseFailureReason.PurchasingUnavailable:
                case PurchaseFailureReason.ExistingPurchasePending:
                case PurchaseFailureReason.ProductUnavailable:
                case PurchaseFailureReason.SignatureInvalid:
                case PurchaseFailureReason.PaymentDeclined:
                case PurchaseFailureReason.Unknown:
                    error = OriginSysText.GetData ("DIALOG_SHOP_ERROR").Text;
                    state_ = State.ERROR_WINDOW;
                    break;
                case PurchaseFailureReason.UserCancelled:
                    state_ = State.CANCEL;
                    break;
            }
            // 戻る
            if (state_ == State.ERROR_WINDOW)
            {
                // The dialog queues itself with Popup.System on construction; ERROR_WINDOW waits
                // for it and then changes scene to jump_.
                win1_ = new Popup.OneWindow (error, OriginSysText.GetData ("DIALOG_RETURN_TITLE").Text);
                jump_ = "Restart";
            }
        }
        /// <summary>(UnityIAP)プロダクトの購入完了時処理</summary>
        public static void OnProcessPurchase (Purchaser.TransactionKey transaction_data)
        {
            // Store reports that arrive before setup or restore has finished, or while a server
            // call is pending, return here without starting a server call.
            if (!IsReady)
            {
                return;
            }
            if (api_purchase_ != null)
            {
                return;
            }
            Icon.Active = false;
            api_purchase_ = new ApiPurchase (transaction_data);
            state_ = State.API_WAIT;
        }
        static void CompleteApiPurchase ()
        {
            // The coin balance is updated only when the server sent coin data.
            // Purchaser.CompleteTransaction runs only after ApiPurchase has finished and that data
            // is applied, and the flow then returns to WAIT with IsBuy true.
            Web.Api.ResultSxCoinData sx_coin = api_purchase_.Result.sx_coin;
            if (sx_coin != null)
            {
                CommonData.UpdateSmileCoin (sx_coin);
            }
            Purchaser.CompleteTransaction ();
            api_purchase_ = null;
            Done = true;
            IsBuy = true;
            state_ = State.WAIT;
        }
    }
}
