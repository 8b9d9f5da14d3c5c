using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Authentication : MonoBehaviour
{
	private DirectoryInfo dirInf;

	public string productID;
	public GameObject canvas;
	public InputField UnityInput;
	public Text errorMessage;

	private bool   fullscreen;
    private string url               = "http://license.lorredor.example/"; 
    private string product           = "activate.php?product=";
    public  string PRODUCT_NAME      = string.Empty;
	public  string PRODUCT_KEY       = string.Empty;
	private string key;
	private string uid;
	private string submit;
	private float  connectionTimer   = 0.0f;
	private Resolution defaultRes;
	private WWW    request; 
	private bool   pending           = false;


	private JSONObject obj;
	
	void Awake()
	{
		product += productID;
#if UNITY_STANDALONE_OSX || UNITY_STANDALONE
		fullscreen = Screen.fullScreen;
		defaultRes.width = Screen.width;
		defaultRes.height = Screen.height;
		//Set the Resolution
		Resolution []reses = Screen.resolutions;
		int resDiff = reses.Length - 4;
		if ( resDiff < 0)
			resDiff = 0;
		Resolution res = reses[resDiff];
		Screen.SetResolution(res.width, res.height, false);
#endif
	}

	void Start()
	{
		dirInf = new DirectoryInfo(Application.persistentDataPath + "/Store");

		if (!dirInf.Exists)
		{
			Debug.Log("Creating subdirectory");
			dirInf.Create();
		}

		bool fileExists = false;
		string storeResult = string.Empty;
		if (File.Exists(dirInf + "/StoreCheck.JSON"))
		{
			obj = LoadCheckObj("/StoreCheck.JSON");
			fileExists = obj.HasFields(new string[]{"activate", "key"});
			if (fileExists == true)
			{
				storeResult = CalculateSHA1(PRODUCT_KEY + SystemInfo.deviceUniqueIdentifier + obj.GetField("key").str);
				string id = obj.GetField("activate").str;
				if (storeResult.Equals(obj.GetField("activate").str, StringComparison.OrdinalIgnoreCase))
				{
					StartGame();
					return;
				} 
				else if ((obj.GetField("activate").str.Length == 0) && (obj.GetField("key").str.Length == 0)) 
				{
					errorMessage.text = "Product is not yet activated.";
				}
				else
				{
					errorMessage.text = "Please contact support invalid key. support@lorredor.example";
				}
			}	
		}
		canvas.SetActive(true);
		if (fileExists != true)
		{
			obj = new JSONObject();
			obj.AddField("key", string.Empty);
			obj.AddField("activate", string.Empty);
			obj.AddField("UID", string.Empty);
			obj.AddField("valid", false);
			SaveCheckObj("/StoreCheck.JSON", obj);
		}
		Invoke("CheckInternet", 4.0f);
	}

	void Update()
	{
		if ((connectionTimer < Time.time) && (pending == false))
		{
			connectionTimer = Time.time + (30.0f);
		}
	}

	public void CheckInternet()
	{
	    if (!LorreDorUtility.CheckForInternetConnection())
		    errorMessage.text = "Please check your internet connection. Validation requires an active internet connection";

        Invoke("CheckInternet", 128.0f);
	}

	private void StartGame()
	{
#if UNITY_STANDALONE_OSX || UNITY_STANDALONE
		Screen.SetResolution(defaultRes.width, defaultRes.height, fullscreen);
#endif

        new WaitForEndOfFrame();
		Resources.UnloadUnusedAssets();		
		Application.LoadLevel(Application.loadedLevel + 1);
	}

	private bool CheckResponse(string returnString)
	{
		JSONObject responseObj = new JSONObject(returnString);
		int errorCode = int.MaxValue;
		bool retVal = false;
		if (responseObj.HasFields(new string[]{"error_code","error","activation_str"}))
			errorCode = (int)responseObj.GetField("error_code").n;

		if (errorCode == 0)
		{
			string storeResult = CalculateSHA1(PRODUCT_KEY + SystemInfo.deviceUniqueIdentifier + key);
						
			if (storeResult.Equals(responseObj.GetField("activation_str").str, StringComparison.OrdinalIgnoreCase))
			{
				obj.SetField("activate", storeResult.ToLower());
				obj.SetField("key", key);
				obj.SetField("UID", SystemInfo.deviceUniqueIdentifier);
				obj.SetField("valid", true);
				SaveCheckObj("/StoreCheck.JSON", obj);

				retVal = true;
				errorMessage.text = "Authentication complete, please wait.";
			}
			else
			{
				errorMessage.text = "Authentication failed. Invalid key. Please contact support. support@lorredor.example";
			}
		}
		else if (errorCode > 0 && errorCode <= 6)
		{
			errorMessage.text = responseObj.GetField("error").str + " error code " + errorCode;
		}
		else
		{
			errorMessage.text = "Host authentication failed. Please contact support. support@lorredor.example";
		}
		return retVal;
	}

	public void ClickSupport()
	{
		Application.OpenURL("mailto:support@lorredor.example?Subject=Authentication Help&body=Product - 1775: Rebellion");
		new WaitForEndOfFrame();
	}

	public void ClickExit()
	{
		Application.Quit();
	}

	public void OnSubmit()
	{
		SubmitCheck();
	}

	public bool SubmitCheck()
	{
        key = UnityInput.text;
		uid = SystemInfo.deviceUniqueIdentifier;
		CancelInvoke("CheckInternet");
		if (pending)
			return false;
		if (!LorreDorUtility.CheckForInternetConnection())
		{
			errorMessage.text = "Please check your internet connection. Validation requires an active internet connection";
			Invoke("CheckInternet", 28.0f);
			return false;
		}
		if (key.Length < 29)
		{
			errorMessage.text = "Key is too short, please re-enter";
			return false;
		}
		errorMessage.text = string.Empty;
        pending = true;
		submit = url;
		submit += product;
		submit += "&code=" + key;
		submit += "&uid=" + uid;

		StartCoroutine(StartRequest(submit));

		return true;
	}

    IEnumerator StartRequest (string _submit)
    {
        try
        {
            request = new WWW(submit);
			errorMessage.text = "Request pending";
            Debug.Log("The key has been submitted");
        }
        catch (WebException e)
        {
			errorMessage.text = e.Message + ". Please try again later.";
        }

        yield return request;
		pending = false;
        if (request.error != null)
        {
			errorMessage.text = request.error + ". Please contact support. support@lorredor.example";
        }
        else
        {
            if (CheckResponse(request.text))
            {
				StartGame();
            }
        }
		request.Dispose();
        request = null;
    }

    private static string CalculateSHA1(string text)
    {
        byte[]        buffer        = Encoding.UTF8.GetBytes(text);
        SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider();
        string        hash          = BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", string.Empty);

        return hash;
    }

	private bool SaveCheckObj(string fname, JSONObject obj)
	{
		using (StreamWriter dataFile = new StreamWriter(dirInf+fname))
		{
			if (dataFile == null)
			{
				Debug.LogError("Cannot write to this directory : " + dirInf);
				return false;
			}
			
			dataFile.Write(obj.ToString());
		}
		
		if (!File.Exists(dirInf+fname))
		{
			Debug.LogError("Write file failed : " + fname);
			return false;
		}
		
		return true;
	}
	
	private JSONObject LoadCheckObj(string fname)
	{
		JSONObject jsonArray = null;
		string dataAsJson = string.Empty;
		using (StreamReader dataFile = new StreamReader(dirInf+fname))
		{			
			if (dataFile == null)
			{
				Debug.LogError("Check file does not exist : " + fname);
				return null;
			}
			
			dataAsJson = dataFile.ReadToEnd();
			jsonArray = new JSONObject (dataAsJson);
		}
		
		if(jsonArray == null)
		{
			Debug.LogError("This json array has not been found : " + fname);
			return null;
		}

		return jsonArray;
	}
}
