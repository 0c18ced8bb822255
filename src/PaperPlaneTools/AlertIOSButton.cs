/*
 * Describes one iOS alert button by its role from the nested Type enum, its title, its handler and
 * whether it is the preferred choice. All four values are fixed by the constructor because the
 * setters are private.
 */
using System;

namespace PaperPlaneTools {

public class AlertIOSButton {
	
		
	public AlertIOSButton.Type WhichButton {
		get; private set;
	}
	
	public string Title {
		get; private set;
	}
	
	public Action Handler {
		get; private set;
	}
		
	public bool IsPreferable {
		get; private set;
	}
	
	
	public AlertIOSButton(AlertIOSButton.Type whichButton, string title, 
	                      Action handler, bool isPreferable) {
		this.WhichButton = whichButton;
		this.Title = title;
		this.Handler = handler;
		this.IsPreferable = isPreferable;
	}
		
	
	
	public enum Type {
	
		Default, Cancel, Destructive
		
	}
	
}

}
