namespace ObneZa.Skillsystem
{
	/// <summary>
	/// Kind of a Skill; the values index the skills of a SkillSet.
	/// </summary>
	public enum SkillType
	{
		Undefined
	}
}
