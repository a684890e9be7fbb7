public class ViewData
{
}
