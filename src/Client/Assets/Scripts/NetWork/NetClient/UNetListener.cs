/*
 * Listener priorities from HIGHEST = 0 up to NORMAL = 5; EventManager runs lower values first.
 */
namespace GameFrameWork
{
	namespace NetListener
	{
		public enum ListenerPriority
		{
			HIGHEST = 0,
			SECOND,
			THIRD,
			FOURTH,
			FIFTH,
			NORMAL
		}
	}
}
