public static class Debuger
{
}
