/*
 * Fetches a file as text through the HTTP client instead of calling a server action. It sends an
 * empty action name and empty parameters, with the URL set on the request, and routes the finished
 * request to its own reqFinished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LoadFileCommand : Command {

	private string fileUrl;

	public LoadFileCommand (string fileUrl , TextCompleteDelegate textCompleteDelegate , ErrorDelegate errorDelegate)
	{
		Debug.Log("LoadFileCommandxxxxx");
		this.fileUrl = fileUrl;
		onTextComplete = delegate(String text) {
			textCompleteDelegate(text);
		};
		onError = errorDelegate;
		param = new Dictionary<string, string>();
		actionName = string.Empty;
	}
	
	public override void excute ()
	{
		if(actionName == null){
			Debug.LogError("actionName is null");
		}
		WebRequest req = WebRequest.GenerateRequest(actionName , param);
		req.fileUrl = fileUrl;
		if(req == null){
			Debug.LogError("null req");
			return;
		}
		req.finishedDelegate = new WebRequest.WebRequestFinishedDelegate(reqFinished);
		HTTPClientManager.instance.commitRequest(req);
	}

	/// <summary>
	/// On success the response text goes to the text delegate. On a transport error the action is
	/// logged and the error delegate gets the transport error.
	/// </summary>
	public override void reqFinished (WebRequest req)
	{
		if(req.www.error != null)
		{
			Debug.LogError(" req error:"+req.action);
			onError(req.www.error, req.www.error, null);
		}
		else{
			onTextComplete(req.www.text);
		}
	}

}
