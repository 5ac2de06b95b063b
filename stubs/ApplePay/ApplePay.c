/* Native stand-in for the iOS store bridge that ApplePay calls through [DllImport("__Internal")]: always unpaid. */
typedef void (*PayResultCallback)(const char *goodID, int flag);

void pay(const char *goodID, PayResultCallback callBack)
{
    callBack(goodID, 0);
}

void restorePay(PayResultCallback callBack)
{
    callBack("", 0);
}
