/*
 * A debug button starts a coroutine that downloads an asset bundle and loads one of its text
 * assets' bytes as a .NET assembly. It then looks up a type by name, instantiates a prefab from
 * the same bundle under this object, and attaches that type to it as a component.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class AssetBundleTry : MonoBehaviour {

    void OnGUI()
    {
        if (GUILayout.Button("Load", GUILayout.Width(200), GUILayout.Height(200)))
        {
            load();
        }
    }

    private void load()
    {
        StartCoroutine(LoadADailyEvent());
    }

    IEnumerator LoadADailyEvent()
    {
        WWW www = new WWW("http://192.168.1.118/a12");
        yield return www;

        TextAsset txt = www.assetBundle.Load("CardGameAssets", typeof(TextAsset)) as TextAsset;

        Debug.Log("ta:" + txt);
        Debug.Log("ta:" + txt.text);
        Debug.Log("ta:" + txt.name);
        Debug.Log("ta:" + txt.bytes.Length);
        // The text asset's raw bytes are treated as a compiled assembly image.
        Assembly ass = Assembly.Load(txt.bytes);
        Debug.Log(ass);

        System.Type t = ass.GetType("DailyEvent4");

        Debug.Log(t);

        GameObject pref = www.assetBundle.Load("DailyEvent4Prefab") as GameObject;
        GameObject go = Instantiate(pref) as GameObject;
        go.transform.parent = this.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        go.AddComponent(t);
        // Passing false frees the bundle but keeps objects already loaded from it.
        www.assetBundle.Unload(false);
    }
}
