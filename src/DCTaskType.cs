public enum DCTaskType
{
    /// <summary>
    /// Starts at 1; the default value 0 names no task type.
    /// </summary>
    DC_GuideLine = 1,	    //引导
    DC_MainLine,			//主线
    DC_BranchLine,		    //支线
    DC_Daily,			    //日常
    DC_Activity,			//活动
    DC_Other,		        //其他
}
