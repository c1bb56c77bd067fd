using UnityEngine;

public class AppSingleton : MonoSingleton<AppSingleton>
{

	void Awake()
    {
        // Awake runs before any Start, so the UI system is initialised before the first panel
        // opens.
        QUISingleton.Instance.Init();
    }
	// Use this for initialization
	void Start () 
	{
		QUISingleton.Instance.OpenPanel<EquipUI>(ePanelType.Window);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Space key press is detected each frame but currently triggers nothing.
		if (Input.GetKeyDown(KeyCode.Space))
		{
		}
	}
}
