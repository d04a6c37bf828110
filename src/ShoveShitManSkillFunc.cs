//铲屎官技能 (无配置表)
public enum ShoveShitManSkillFunc
{
}
