/// <summary>
/// Turns one story_unit_data entry into a StoryUnit; each implementer decides which unit it builds.
/// </summary>
public interface StoryFactory
{
	StoryUnit BuildUnit(story_unit_data data);
}
