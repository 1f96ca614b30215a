using UnityEngine;

/// <summary>
/// Raw JS request. Takes and returns strings. 
/// </summary>
public class RawJSRequest : JSRequest<string> {
	
	private string script;

    public RawJSRequest(string script){
    	this.script = script;
    }

    protected override string CreateRequest() {
    	return this.script;
    }

    protected override string ParseResponse(string message) {
    	return message;
    }
}
