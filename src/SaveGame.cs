using UnityEngine;
using LitJson;
using System.Security.Cryptography;



/// <summary>
/// GUI test for SaveGame: Load increments readcount and stores it right away; Save renames and
/// increments storecount.
/// </summary>
public class Example1 : MonoBehaviour {
    //Locations of buttons on GUI
    Rect _Save;
    Rect _Load;

    //Locations of Messages on GUI
    Rect _SaveMSG;
    Rect _LoadMSG;

    //What to do
    bool _ShouldSave;
    bool _ShouldLoad;
    bool _SwitchSave;
    bool _SwitchLoad;

    string _FileLocation;
    string _FileName;

    ExampleUserData myData;



    // A few string variables
    string _PlayerName;

    // A Vector3 (3-dimensional) variable
    Vector3 VPosition;

    // Use this for initialization
    void Start() {
        //Button Locations
        _Save = new Rect(10, 80, 100, 20);
        _Load = new Rect(10, 100, 100, 20);

        //Message Locations
        _SaveMSG = new Rect(10, 120, 400, 40);
        _LoadMSG = new Rect(10, 140, 400, 40);

        _FileLocation = Application.persistentDataPath;
        _FileName = "SaveData";

        _PlayerName = "Joe Schmoe";
    }

    // Update is called once per frame
    void Update() { }

    void OnGUI() {

        // A new SaveGame is built on every OnGUI call, so its cache does not last between frames.
        var SaveGameTest = new SaveGame(_FileName);


        // Make a button and check if it is clicked
        if (GUI.Button(_Load, "Load")) {
            // Show a Message to let us know where we are saving to
            GUI.Label(_LoadMSG, "Loading from: " + _FileLocation);


            //Load all our Variables again
            myData = SaveGameTest.Read<ExampleUserData>();
            if (myData == null) {
                myData = new ExampleUserData();
            }
            if(myData != null) {
                myData.readcount++;
                SaveGameTest.Store<ExampleUserData>(myData);
                Debug.Log(System.String.Format("{0}, {1}/{2}", myData.name, myData.readcount, myData.storecount));
            }
        }

        // and a Save Button
        if (GUI.Button(_Save, "Save") && myData != null) {
            // Show a Message to let us know where we are saving to
            GUI.Label(_SaveMSG, "Saving to: " + _FileLocation);
            //Saving the data
            myData.name = "ニックネーム@" + myData.storecount;
            myData.storecount++;
            SaveGameTest.Store<ExampleUserData>(myData);
            Debug.Log(System.String.Format("{0}, {1}, {2}/{3}",
                myData.name,
                myData.position,
                myData.readcount,
                myData.storecount
                ));
        }
    }
}
public class ExampleUserData : ISavedata
{
    public int      readcount;
    public int      storecount;
    public Vector3  position;
    public string   name;
}

/// <summary>
/// Base class for saved data types.
/// </summary>
public class ISavedata {
    public string isave_version { get; set; }
}
