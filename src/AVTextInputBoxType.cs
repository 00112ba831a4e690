/*
 * The kinds of text-input dialog AVTextInputBox shows and the answers it passes to its callback.
 * OK shows only the OK button; YES_NO shows only the close button, which answers CANCEL.
 */

public enum AVTextInputBoxType
{
	OK,
	YES_NO
}

public enum AVTextInputBoxResponse
{
	OK,
	CANCEL
}
