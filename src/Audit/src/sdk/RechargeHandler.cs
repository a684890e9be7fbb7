/// <summary>
/// Base for channel payment handlers; Recharge starts a payment for one recharge-table index.
/// </summary>
public abstract class RechargeHandler
{
    public abstract void Recharge(int payIndex);
}
