public enum CaravanCreateType {
    /// <summary>
    /// Noble is 1 and Royal 2 here, but 3 and 4 in CaravanType; End is 5.
    /// </summary>
    Other,       //其他
    Noble,       //贵族
    Royal,       //皇家
    Guild,       //公会
    All,         //全部
    End
}
