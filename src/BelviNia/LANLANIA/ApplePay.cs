/*
 * Passes native payment results back to managed callers: Pay and RestorePay store the caller's
 * callback in one shared static field, then call a native function with the static
 * PayResultCallback, which forwards each result to the callback stored last. Starting a second
 * request before the first reports replaces the first callback.
 */
using BelviNia.LANLANIA;
using System.Runtime.InteropServices;
using System;
using AOT;

namespace BelviNia.LANLANIA {

    public class ApplePay : MonoSingleton<ApplePay> {

        public delegate void PayResultDelegate(string goodID, bool ok);

        private static ApplePay.PayResultDelegate payResultDelegate = null;

        [DllImport("__Internal")]
        private static extern void pay(string goodID, PayResultDelegate callBack);

        [DllImport("__Internal")]
        private static extern void restorePay(PayResultDelegate callBack);

        public void Pay(string goodID, Action<string, bool> callBack) {
            payResultDelegate = (gID, ok) => {
                callBack(gID, ok);
            };
            pay(goodID, PayResultCallback);
        }

        public void RestorePay(Action<string, bool> callBack)
        {
            payResultDelegate = (goodID, ok) =>
            {
                callBack(goodID, ok);
            };
            restorePay(PayResultCallback);
        }

        /// <summary>
        /// The attribute marks this static method as the callback handed to native code.
        /// </summary>
        [MonoPInvokeCallback(typeof(PayResultDelegate))]
        private static void PayResultCallback(string goodID, bool ok) {
            // Results that arrive before any request has stored a callback are ignored.
            if (payResultDelegate != null) {
               payResultDelegate.Invoke(goodID, ok);
            }
        }
    }

}
