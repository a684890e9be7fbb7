// request record of ZM_CPID.ZM_CID_LOTTERY: the lottery drawn and its draw type (0 = one draw, 1 = ten draws)
public class cs_lottery_operate
{
    public LotteryCategory lotteryCategory;
    public ushort u16LotteryType;
}
