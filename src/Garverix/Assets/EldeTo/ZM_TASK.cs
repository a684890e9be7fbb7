/*
 * Defines integer-valued task commands, task states and task types, each enum closed by an End
 * member.
 */
using UnityEngine;

public enum ZM_TASK_COMMAND
{
        ACCEPT = 0,
        SUBMIT = 1,
        ABANDON = 2,
        RMB_SUBMIT = 3,
        /// <summary>
        /// END is 4, which equals the number of commands before it.
        /// </summary>
        END = 4,
}

public enum ZM_TASK_STATE
{
    UNSHOW = 0,
    SHOW = 1,
    CAN = 2,
    ALREADY = 3,
    SUBMIT = 4,
    COMPLETE = 5,
	End = 6,
}

public enum  ZM_TASK_TYPE{
	MAIN = 0,
	FASHION1 = 1,
	FASHION2 = 2,
	FASHION3 = 3,
	End = 4,
}
