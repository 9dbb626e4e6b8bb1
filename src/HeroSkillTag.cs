// The heroes' skills, by the Skill_ID of the hero data; each names the twBindSkillItem that plays it.
public enum HeroSkillTag
{
	Invincibility = 1,
	InsaneMadness = 2,
	ReboundBall = 3,
	Bow = 4,
	TrackyBow = 5,
	FireGun = 6
}
