/// <summary>
/// Gets the asset once it has loaded.
/// </summary>
public delegate void LoadFinishCallBack(UnityEngine.Object Asset);
