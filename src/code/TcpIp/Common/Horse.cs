namespace TcpProto
{
    ///坐骑的基本属性

    public enum HORSE_BASE_ATTR
    {
        ID, //0 坐骑的类型ID
        LEVEL, //1 等级
        STATE, //2 状态（漫步待机，比武，战斗等）
        SUBSTATE, //3  子状态 （漫步分为奔跑，漫步和待机）
        RUNSPEED, //4  当前奔跑的速度
        ROTATESPEED, //5  当前转向速度
        /// <summary>
        /// END is 6, the count of attributes above, usable as a size or bound.
        /// </summary>
        END,
    }


    public enum HORSE_STATE
    {
        IDLE,   //0
        RUN,    //1
        MOUNT,  //2 上马
        DISMOUNT,//3下马
        SKILL,   //4 技能
        END,    //5
    }
}
