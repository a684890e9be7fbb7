public class cs_runestone_operate_answer
{
}
