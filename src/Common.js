// Client script of LanraZo.Web, embedded as the web resource LanraZo.Web.Common.js.

// Sizes the element so that it fills the window from its own position, less the padding.
function AutoResize(id, autoWidth, autoHeight, widthPadding, heightPadding) {
	var element = document.getElementById(id);
	if(element == null)
		return;
	var position = element.getBoundingClientRect();
	if(autoWidth)
		element.style.width = Math.max(0, window.innerWidth - position.left - widthPadding) + "px";
	if(autoHeight)
		element.style.height = Math.max(0, window.innerHeight - position.top - heightPadding) + "px";
}

// Checks, or with checked false unchecks, every check box whose id starts with prefix; false keeps
// the link from navigating.
function CheckBoxListFilterCheckAll(prefix, checked) {
	var inputs = document.getElementsByTagName("input");
	for(var i = 0; i < inputs.length; i++)
		if(inputs[i].type == "checkbox" && inputs[i].id.indexOf(prefix) == 0)
			inputs[i].checked = checked !== false;
	return false;
}

function CheckBoxListFilterCheckNone(prefix) {
	return CheckBoxListFilterCheckAll(prefix, false);
}

// A false answer cancels the postback.
function ConfirmButtonClick(button, text) {
	return confirm(text);
}

// The address is put together only when the mouse is over the link.
function EmailHyperlinkMailOver(link, domain, local) {
	link.href = "mailto:" + local + "@" + domain;
}

// Rewrites the value as MoneyTextBox.Money reads it and MoneyTextBox.MoneyToString writes it in en-US.
function MoneyTextBoxFormat(box, showCents, showSymbol, allowNegative) {
	var text = "";
	for(var i = 0; i < box.value.length; i++) {
		var c = box.value.charAt(i);
		if((c >= "0" && c <= "9") || c == "." || (c == "-" && allowNegative))
			text += c;
		else if(c == "(" && allowNegative)
			text += "-";
	}
	var value = text.length == 0 ? 0 : parseFloat(text);
	if(isNaN(value))
		return;
	// "c" and "#,#0.00" give two decimals; "#,0" gives none.
	var parts = Math.abs(value).toFixed(showCents || showSymbol ? 2 : 0).split(".");
	parts[0] = parts[0].replace(/\B(?=(\d{3})+(?!\d))/g, ",");
	var result = parts.join(".");
	if(showSymbol)
		result = value < 0 ? "($" + result + ")" : "$" + result;
	else if(value < 0)
		result = "-" + result;
	box.value = result;
}

// Formats the number as PhoneTextBox.Phone does once the user leaves the field.
function PhoneTextBoxFormat(box, allowExtension) {
	if(box.PhoneTextBoxFormatted)
		return;
	box.PhoneTextBoxFormatted = true;
	box.addEventListener("blur", function() {
		var s = box.value.toUpperCase().replace(/[^A-Z0-9]/g, "");
		s = s.substring(0, 10) + s.substring(10).replace(/X/g, "");
		if(s.length > 10 && s.charAt(0) == "1")
			s = s.substring(1);
		if(s.length >= 10)
			s = "(" + s.substring(0, 3) + ") " + s.substring(3, 6) + "-" + s.substring(6, 10) + (allowExtension && s.length > 10 ? " x" + s.substring(10) : "");
		box.value = s;
	});
}

// Opens url in a new window; false keeps the link itself from navigating.
function PopupHyperlinkClick(url, width, height, modal, options) {
	if(modal && window.showModalDialog)
		window.showModalDialog(url, null, "dialogWidth:" + width + "px;dialogHeight:" + height + "px");
	else
		window.open(url, "_blank", "width=" + width + ",height=" + height + options);
	return false;
}
