//材料类型 (cs_table.GetEquipMaterialType)
public enum eItemStruentType
{
    SOUL_EXP = 10,      //经验材料 (its exp is cs_table.GetEquipMaterialExp)
}
