/*
 * Runs in-app purchases through a static facade and one MonoBehaviour task. The static methods
 * forward to a single PurchaseBase implementation created by Initialize. Results come back as JSON
 * strings through the instance method Send, which updates state, stores product info or queues
 * receipts. Each frame the task advances a state machine held in the update delegate. It waits
 * until a queued receipt can be sent, hands it to the caller-supplied sender and polls the watcher
 * for a result. It then consumes the purchase when the consume rule allows and moves on to the
 * next receipt or marks the purchase complete.
 */
using System;
using UnityEngine;
using LitJson;

namespace LanbeTix
{
    /// <summary>
    /// Holds one store product as reported in JSON; values are set once through the constructor.
    /// </summary>
    public class PurchaseProductInfo
    {
        public string productId { get; private set; }
        public string title { get; private set; }
        public string description { get; private set; }
        public string price { get; private set; }

        public PurchaseProductInfo(string _productId, string _title, string _desc, string _price)
        {
            productId = _productId;
            title = _title;
            description = _desc;
            price = _price;
        }

        public void Log()
        {
            string log = "--- Product[" + productId + "] ----\n";
            log += "  Title : " + title + "\n";
            log += "  Desc : " + description + "\n";
            log += "  Price : " + price;
		}

        public override string ToString()
        {
            return string.Format("[PurchaseProductInfo: productId={0}, title={1}, description={2}, price={3}]", productId, title, description, price);
        }

    }


    //---------------

    public class Purchase : MonoBehaviour
    {
        /// <summary>
        /// Number of failed sends after which a receipt that the consume rule would keep is
        /// consumed anyway; see Update_WaitSendReceipt.
        /// </summary>
        public const int RETRY_COUNT = 5;


        public static string LOG_GROUP = "purchase";

        /// <summary>
        /// PurchaseAndroid reads this when it starts the Java billing object, so licenceKey must be
        /// set before Initialize.
        /// </summary>
        private static string mLicenceKey = string.Empty;

        private static PurchaseBase mImpl;

        /// <summary>
        /// Guards CreateTask so that only one task object exists at a time; Destroy clears it
        /// again.
        /// </summary>
        private static bool mIsTaskCreated;

        /// <summary>
        /// Each status property returns a fixed fallback while no implementation exists, so these
        /// can be read before Initialize.
        /// </summary>
        public static PurchaseErrorCode errorCode
        {
            get { return (PurchaseErrorCode)(mImpl == null ? PurchaseErrorCode.Uninitialized : mImpl.errorCode); }
        }

        public static PurchaseState state
        {
            get { return (PurchaseState)(mImpl == null ? PurchaseState.Unknown : mImpl.state); }
        }

        public static PurchaseReceiptResult receiptResult
        {
            get { return (PurchaseReceiptResult)(mImpl == null ? PurchaseReceiptResult.Unknown : mImpl.receiptResult); }
        }

        public static bool isInitialized
        {
            get { return (mImpl == null ? false : mImpl.isInitialized); }
        }

        public static string licenceKey
        {
            get { return mLicenceKey; }
            set { mLicenceKey = value; }
        }
        //---------------

        public static Purchase CreateTask()
        {
            // A second call before Destroy throws instead of creating a second object that would
            // run its own receipt loop.
            if (mIsTaskCreated) { throw new Exception("PurchaseBehaviour.Create : already created"); }

            GameObject go = new GameObject("Purchase");
            Purchase behaviour = go.AddComponent<Purchase>();

            mIsTaskCreated = true;

            return behaviour;
        }

        /// <summary>
        ///  課金システムの初期化.
        /// </summary>
		///		<param name="sendChecker">送る前のレシートの可否.</param>
		///		<param name="sender">レシート送信.</param>
		///		<param name="watcher">送信結果取得.</param>
		///		<param name="consumeChecker">送った後のレシートの消費可否.</param>
        public static void Initialize(Func<PurchaseReceipt, bool> sendChecker, Action<PurchaseReceipt> sender, Func<PurchaseReceiptResult> watcher,Func<PurchaseReceiptResult,bool> consumeChecker )
        {
            // This always creates the Android implementation. The delegates are attached before
            // mImpl.Initialize runs, so they are already present for anything Initialize triggers.
            DebugLog.AddGroup(LOG_GROUP);
            mImpl = new PurchaseAndroid();
            SetReceiptDelegate(sendChecker, sender, watcher, consumeChecker);
            mImpl.Initialize();

        }

        /// <summary>
        /// 課金を要求する.
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        public static void Payment(string productId, string extraData)
        {
            // This is the only entry point that checks for a missing implementation; the methods
            // below use mImpl directly and need Initialize to have run.
            if (mImpl == null)
            {
                throw new System.Exception("Purchase.Transact : mImpl is null");
            }

            mImpl.Payment(productId, extraData);
        }

        /// <summary>
        /// プロダクト情報を要求.
        /// </summary>
        /// <param name="productIds">Product identifiers.</param>
        public static void RequestProductInfo(string[] productIds)
        {
            mImpl.RequestProductInfo(productIds);
        }

        /// <summary>
        /// プロダクト情報を取得.
        /// </summary>
        /// <returns>The product info.</returns>
        /// <param name="productId">Product identifier.</param>
        public static PurchaseProductInfo GetProductInfo(string productId)
        {
            return mImpl.GetProductInfo(productId);
        }

        /// <summary>
        /// 課金終了処理
        /// </summary>
        public static void Release()
        {
            if (mImpl != null)
            {
                mImpl.Release();
            }
        }

        /// <summary>
        /// 未送信レシート数取得
        /// </summary>
        /// <returns>The unsent receipt count.</returns>
        public static int GetUnsentReceiptCount()
		{
      		return mImpl.GetUnsentReceiptCount();
        }

        /// <summary>
        /// 未送信レシートが存在するか
        /// </summary>
        public static bool IsExistUnsentReceipt()
		{
			if (0 < GetUnsentReceiptCount())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PlayerPrefsから課金参照コードとトランザクション系の情報削除(X-GGF 0002-3384)
        /// </summary>
        public static void DeletePrefs()
        {
            //消費して削除
            mImpl.ConsumeAll();
            //PlayerPrefから削除
            mImpl.DeletePrefs();
        }

        /// <summary>
        /// PlayerPrefから課金関連情報の確認
        /// </summary>
        public static void LogPrefs()
        {
            mImpl.LogPrefs();
        }

        //----------------

        public static void SendMessage(PurchaseCommand cmd, string data)
        {
            mImpl.SendMessage(cmd, data);
        }

        /// <summary>
		///		レシート処理のデリゲートを設定する
		/// </summary>
		/// <param name="sendChecker">送信可否の判定</param>
        /// <param name="sender">送信コマンド</param>
        /// <param name="watcher">送信結果取得コマンド</param>
        /// <param name="consumeChecker">消費可否の判定</param>
        public static void SetReceiptDelegate(Func<PurchaseReceipt, bool> sendChecker, Action<PurchaseReceipt> sender, Func<PurchaseReceiptResult> watcher,Func<PurchaseReceiptResult,bool> consumeChecker )
        {
            // Any delegate may be null. CanSendReceipt treats a null sender as unsendable and a
            // null send checker as always allowing. Update_WaitSendReceipt treats a null watcher
            // as a return to idle and a null consume checker as always consuming.
            mImpl.SetReceiptSendChecker(sendChecker);
            mImpl.SetReceiptSender(sender);
            mImpl.SetReceiptWatcher(watcher);
            mImpl.SetReceiptConsumeChecker(consumeChecker);
        }

        /// <summary>
        ///		レシートの処理結果を初期化する
        /// </summary>
        public static void ResetReceiptResult()
        {
            mImpl.ResetReceiptResult();
        }

        /// <summary>
        ///		コールバックが引けたことを知らせるもの
        /// </summary>
        public static void ReceiveProductList()
        {
            // Sets the flag that CanSendReceipt waits on, so no receipt is sent until this has
            // been called at least once.
            mImpl.isExistProductList = true; 
        }

        //---------------

        private System.Action update
        {
            get;
            set;
        }

        // MonoBehaviour

        private void Awake()
        {
            // The task starts idle; update is swapped among the Update_ methods and called once
            // per frame from Update.
            update = Update_Idle;
        }

        private void Start()
        {
        }

        private void Update()
        {
            update();
        }

        private void Update_Idle()
        {
            // ネットが繋がってて、
            // まだレシート送ってなくて、
            // レシート送信可能な状態なら
            if (!CanSendReceipt()) { return; }
            // 送信！
            SendReceipt();
            return;
        }

        /// <summary>
        /// Checks in this order: the network is reachable, the product list has arrived, at least
        /// one receipt is queued, and a sender is set. If a send checker is set, it must also
        /// accept the receipt returned by GetReceipt.
        /// </summary>
        private bool CanSendReceipt()
		{
            // ネットに繋がっているか
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }

            // ProductInfoが取れているか
            if (!mImpl.isExistProductList)
            {
                return false;
            }

            // 未送信レシートがあるか
            if (0 >= mImpl.GetReceiptCount())
            {
                return false;
            }

            // レシート送信メソッドがあるか
            if (mImpl.receiptSender == null)
            {
                return false;
            }

            // レシート送信可能なメソッドがあるか
            if (mImpl.receiptSendChecker != null)
            {
                if (!mImpl.receiptSendChecker(mImpl.GetReceipt())){
					return false;
				} 
            }

            return true;
        }

        private void SendReceipt()
		{
            // The sender only starts the send; its outcome is read later through the watcher, so
            // the state moves to waiting right afterward.
            PurchaseReceipt receipt = mImpl.GetReceipt();
            // レシート送信
            if (mImpl.receiptSender != null)
            {
                mImpl.receiptSender(receipt);
            }
            else
            {
            }

            update = Update_WaitSendReceipt;
        }

        /// <summary>
        /// Polls the watcher every frame, stores each result and keeps waiting while the result is
        /// Sending. Consumption defaults to true, and the consume checker may override it. When an
        /// Error result is kept, the receipt's errorCount goes up, and reaching RETRY_COUNT forces
        /// consumption. With RETRY_COUNT at 5, the first four kept errors go to Next, where the
        /// still-queued receipt can be sent again, and the fifth consumes it.
        /// </summary>
        private void Update_WaitSendReceipt()
        {
            if (mImpl.receiptWatcher != null)
            {
				PurchaseReceiptResult result = mImpl.receiptWatcher();
				mImpl.SetReceiptResult(result);

                if (result != PurchaseReceiptResult.Sending)
                {
					bool isConsume = true; // 既定 、プロトコル変更前の動作
					if (mImpl.receiptConsumeChecker!=null) {
					    isConsume = mImpl.receiptConsumeChecker(result);
					}
					if (isConsume == false && result == PurchaseReceiptResult.Error) {
						PurchaseReceipt receipt = mImpl.GetReceipt ();
						receipt.errorCount++;
						if (receipt.errorCount == RETRY_COUNT) {
							isConsume = true;
						}
					}

					if (isConsume) {
						Consume(); // 消費する
					} else {
						Next(); // 消費しない
					}
                }
            }
            else
            {
                // Without a watcher the result cannot be learned, so the loop returns to idle with
                // the receipt still queued, and Update_Idle sends it again once it is sendable.
                update = Update_Idle;
            }
        }

        /// <summary>
        /// Starts consuming the receipt's product; if the implementation refuses, the receipt is
        /// not dequeued and Next retries it.
        /// </summary>
        private void Consume()
        {
            PurchaseReceipt receipt = mImpl.GetReceipt();

            if (mImpl.Consume(receipt.productId))
            {
                update = Update_WaitConsume;
            }
            else
            {
                // 消費ダメだったので次へ
                Next();
            }
        }

        /// <summary>
        /// Waits until consuming ends, then dequeues the receipt; only IsConsuming is checked, so
        /// the dequeue happens whatever the consume's outcome.
        /// </summary>
        private void Update_WaitConsume()
        {
            if (mImpl.IsConsuming())
            {
                return;
            }

            mImpl.DequeueReceipt();

            // 次のレシートへ
            Next();
        }

        /// <summary>
        /// With receipts left, sends the next one at once if possible or otherwise waits until it
        /// is sendable; with none left, it completes.
        /// </summary>
        private void Next()
        {
            if (0 < mImpl.GetReceiptCount())
            {
                if (CanSendReceipt())
                {
                    SendReceipt();
                }
                else
                {
                    update = Update_WaitUntilSendableReceipt;
                }
            }
            else
            {
                Complete();
            }
        }

        private void Complete()
        {
            // Reaching the end of the receipt queue is what sets the state to Purchased here.
            mImpl.SetState(PurchaseState.Purchased);
            update = Update_Idle;
        }

        private void Update_WaitUntilSendableReceipt()
        {
            if (!CanSendReceipt())
            {
                return;
            }

            SendReceipt();
        }

        //-------------------

        public void Send(string jsonString)
        {
            // JSON文字列をパース.
            Debug.Log("PurchaseBehaviour.Send JSON[" + jsonString + "]");

            // LitJson parses the whole message; the cmd field picks the handler, and a missing cmd
            // is read as -1.
            JsonData jsonData = JsonMapper.ToObject(jsonString);

            if (null == jsonData)
            {
                throw new Exception("PurchaseBehaviour.Send : Illegal JSON[" + jsonString + "]");
            }

            PurchaseCommand cmd = (PurchaseCommand)JsonUtil.GetInt(jsonData, "cmd", -1);

            switch (cmd)
            {
                case PurchaseCommand.State:
                    ReceiveState(JsonUtil.GetObject(jsonData, "state"));
                    break;
                case PurchaseCommand.Receipt:
                    // The nested receipt object is serialized back to a JSON string before
                    // queueing. The key field then goes to FinishTransaction, and a missing key is
                    // sent as "NOT FOUND".
                    string receiptJson = JsonUtil.GetObject(jsonData, "receipt").ToJson();

                    ReceiveReceipt(receiptJson);
                    string recieveKey = JsonUtil.GetString(jsonData, "key", "NOT FOUND");	// iOSではここに届かない

		            UnityEngine.Debug.Log("[recieve key ] : " + recieveKey);
                    FinishTransaction(recieveKey);	// Purchase.cs側から呼ぶ課金正常終了を知らせる
                    break;
                case PurchaseCommand.Product:
                    ReceiveProduct(JsonUtil.GetObject(jsonData, "product"));
                    break;
                // An Illegal command throws; any value with no case here is ignored.
                case PurchaseCommand.Illegal:
                    throw new Exception("PurchaseBehaviour.Send : Illegal command [" + cmd + "]");
            }
        }

        private void ReceiveProduct(JsonData jdata)
        {
            if (null == jdata) { throw new Exception("PurchaseBehaviour.ReceiveProduct : jdata is null"); }

            // Missing fields get placeholder text rather than failing, so a product is added even
            // from partial JSON.
            string id = JsonUtil.GetString(jdata, "id", "unknown id");
            string title = JsonUtil.GetString(jdata, "title", "unknown title");
            string desc = JsonUtil.GetString(jdata, "desc", "unknown desc");
            string price = JsonUtil.GetString(jdata, "price", "unknown price");

            PurchaseProductInfo product = new PurchaseProductInfo(id, title, desc, price);

            mImpl.AddProduct(product);

            product.Log();
        }

        private void ReceiveReceipt(string receiptJson)
        {
            mImpl.EnqueueReceipt(receiptJson);
        }

        private void FinishTransaction(string productId)
        {
            mImpl.FinishTransaction(productId);
        }

        /// <summary>
        ///     課金状態通知
        /// </summary>
        /// <param name="jdata">Jdata.</param>
        private void ReceiveState(JsonData jdata)
        {
            if (null == jdata) { throw new Exception("PruchaseBehaviour.ReceiveState : jdata is null"); }

            // JSON文字列で受け取るのはAndroidの文字列をパースしやすくするため.
            string stateString = JsonUtil.GetString(jdata, "state", "0");
            string codeString = JsonUtil.GetString(jdata, "errorcode", "0");
            
            // TryParse leaves 0 when the text is not a number, so a state of "abc" is stored as
            // state 0, and a bad error code likewise becomes 0.
            int state;
            int.TryParse(stateString, out state);

            int code;
            int.TryParse(codeString, out code);

            mImpl.SetState((PurchaseState)state);
            mImpl.SetErrorCode((PurchaseErrorCode)code);

            // Only Initialized does anything beyond storing the state; this is where isInitialized
            // becomes true in this class.
            switch(mImpl.state)
            {
                case PurchaseState.Initialized: // !!!
                    mImpl.isInitialized = true;
                    break;
                case PurchaseState.GotProductList:
                    break;
            }
        }

        //-------------------

        public void Destroy()
        {
            // Refuses to tear down while Purchasing, so the per-frame receipt loop on this object
            // is not removed in the middle of a purchase.
            if (state == PurchaseState.Purchasing)
            {
                throw new Exception("PurchaseBehaviour.Destroy : Now purchasing. Wait a minute until Purchased.");
            }

            mIsTaskCreated = false;
            Destroy(gameObject);
        }
    }
}
