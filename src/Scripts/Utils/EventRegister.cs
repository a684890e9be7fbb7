public class EventRegister
{
}
