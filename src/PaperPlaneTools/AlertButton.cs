/*
 * Pairs a button title with the Action to run for it. Both are set only by the constructor.
 */
using System;

namespace PaperPlaneTools {

public class AlertButton {
	
	public string Title {
		get; private set;
	}
	
	public Action Handler {
		get; private set;
	}
	
	
	public AlertButton(string title, Action handler) {
		this.Title = title;
		this.Handler = handler;
	}
	
}

}
