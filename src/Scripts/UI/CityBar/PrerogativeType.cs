//VIP特权 (a column of VipPrerogativeInfo.Prerogatives[VIP level, column] beside VIPPrerogativeDesc's: the one the VIP
//decoder fills by itself, open from VIP 3; -1 while not open)
public enum PrerogativeType
{
    PrerogativeType_Mercenary = 44,     //佣兵
}
