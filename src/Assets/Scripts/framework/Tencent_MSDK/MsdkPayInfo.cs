// The result of an MSDK payment, as the native side reports it when the goods are distributed (MSDKCallback.OnDistributeGoodsFinish).
public class MsdkPayInfo
{
	public string ExtendInfo;
	public int PayChannel;
	public string PayReserve1;
	public string PayReserve2;
	public string PayReserve3;
	public int PayState;
	public int RealSaveNum;
	public int ResultCode;
	public int ResultInerCode;
	public string ResultMsg;
}
