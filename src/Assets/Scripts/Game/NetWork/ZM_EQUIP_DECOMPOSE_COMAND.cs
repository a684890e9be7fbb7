public enum ZM_EQUIP_DECOMPOSE_COMAND
{
    OnlyDecompose = 2,      //分解装备, 得到万能碎片
}
