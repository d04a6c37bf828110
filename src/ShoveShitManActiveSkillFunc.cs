//铲屎官主动技能 (无配置表)
public enum ShoveShitManActiveSkillFunc
{
}
