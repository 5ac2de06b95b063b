using UnityEngine;
using UnityEngine.UI;

public class test123 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Unity reports systemMemorySize in megabytes; it is shown unformatted.
        GetComponent<Text>().text = SystemInfo.systemMemorySize + "";
    }

    // Update is called once per frame
    void Update()
    {
    }
}
