/*
 * Connects the shared purchase logic to a Java billing manager through Unity's JNI wrappers.
 * DoInitialize creates the Java instance, hands it the licence key from Purchase and initializes
 * it. The other overrides forward payments, product queries and consumes to that object. Payments
 * are sent only while the Java service reports the OK state.
 */
using UnityEngine;

namespace LanbeTix
{
    public class PurchaseAndroid : PurchaseBase
    {
        /// <summary>
        /// Mirrors the integer codes returned by GetServiceState; only OK lets a payment through.
        /// </summary>
        private enum ServiceState
        {
            StartError = -2, // 接続失敗
            SetupError = -1, // セットアップ失敗
            Uninitialize = 0,
            OK = 1, // 接続

        }

        private enum MainState
        {
            Failure = -1, // 失敗
            Wait = 0, // 実行中
            Success = 1, // 成功
            Bought = 2,
        }


        //==========

        private AndroidJavaClass mBillingClass;
        private AndroidJavaObject mBillingObject;

        protected override void DoInitialize()
        {
            mBillingClass = new AndroidJavaClass("jp.co.belletra.asdk.billing.BillingManager"); // Javaのクラス
            mBillingObject = mBillingClass.CallStatic<AndroidJavaObject>("CreateInstance"); // 初期化
            // The key is passed in before the Java Initialize call.
            mBillingObject.CallStatic("SetBillingPublicKey", Purchase.licenceKey); // licence key
            mBillingObject.Call("Initialize");
        }

        protected override void DoPayment(string productId)
        {
            if (!IsServiceEnabled())
            {
                return;
            }

            // This overload always sends the fixed extra data "exdata".
            mBillingObject.Call("Payment", productId,"exdata");
        }

        protected override void DoPayment(string productId, string extraData)
        {
            if (!IsServiceEnabled())
            {
                return;
            }
            mBillingObject.Call("Payment", productId,extraData);
        }

        protected override void DoRelease()
        {
            mBillingClass.CallStatic("DeleteInstance");
        }

        /// <summary>
        /// The Java product list is cleared and refilled on each request, so only the ids from the
        /// latest call are queried.
        /// </summary>
        protected override void DoRequestProductInfo(string[] productIds)
        {
            mBillingObject.Call("ClearProductInfo");

            for (int i = 0; i < productIds.Length; ++i)
            {
                mBillingObject.Call("AddProductInfo", productIds[i]);
            }

            mBillingObject.Call("RequestProductInfo");
        }

        protected override bool DoConsume(string productId)
        {
			bool isConsumeW = mBillingObject.Call<bool>("Consume", productId);
			return isConsumeW;
        }

		public override bool IsConsuming(){
			return mBillingObject.Call<bool>("IsConsuming");
			}

        protected override void DoTest()
        {
        }

        /// <summary>
        /// Any state other than OK, including both error states and Uninitialize, makes the payment
        /// methods return without calling Java or reporting an error.
        /// </summary>
        private bool IsServiceEnabled()
        {
            ServiceState eStateSrv = (ServiceState)mBillingObject.Call<int>("GetServiceState");
			if(eStateSrv == ServiceState.OK){
				return true;
			}

            return false;
        }


        public override void Test1()
        {
            mBillingObject.Call("Test1", "Test1Arg");
        }
        public override void Test2()
        {
            string[] testString = { "a20", "a21", "a22", "a23" };
            mBillingObject.Call("Test3", "Test3Arg", testString);
        }
    }
}
