public class cs_ai_command
{
}
