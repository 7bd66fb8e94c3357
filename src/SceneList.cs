/// <summary>
/// シーン一覧
/// </summary>
public enum SceneList
{
	SceneBattle,
	SceneOnDemand,
	SceneDebugAPI,
}
