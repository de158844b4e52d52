// Rules of src/Common.js, run in a vm context with plain objects for the page.
const test = require("node:test");
const assert = require("node:assert");
const fs = require("fs");
const vm = require("vm");
const path = require("path");

function load(page) {
	const context = vm.createContext(page);
	vm.runInContext(fs.readFileSync(path.join(__dirname, "../src/Common.js"), "utf8"), context);
	return context;
}

test("money is read and written as MoneyTextBox does in en-US", () => {
	const script = load({});
	const format = (text, cents, symbol, negative) => { const box = { value: text }; script.MoneyTextBoxFormat(box, cents, symbol, negative); return box.value; };
	assert.strictEqual(format("$1234567.5", true, false, false), "1,234,567.50");
	assert.strictEqual(format("1234.5", false, false, false), "1,235");
	assert.strictEqual(format("abc", false, false, false), "0");
	assert.strictEqual(format("1234.5", true, true, false), "$1,234.50");
	assert.strictEqual(format("-12", true, false, false), "12.00");
	assert.strictEqual(format("-1234", true, false, true), "-1,234.00");
	assert.strictEqual(format("-5", false, true, true), "($5.00)");
	assert.strictEqual(format("($5.00)", false, true, true), "($5.00)");
});

test("phone is formatted on leaving the field, as PhoneTextBox.Phone does", () => {
	const script = load({});
	const format = (text, extension) => {
		const box = { value: text, addEventListener: (name, handler) => { box[name] = handler; } };
		script.PhoneTextBoxFormat(box, extension);
		script.PhoneTextBoxFormat(box, extension);
		box.blur();
		return box.value;
	};
	assert.strictEqual(format("1-555-123-4567", true), "(555) 123-4567");
	assert.strictEqual(format("555-123-4567 89", true), "(555) 123-4567 x89");
	assert.strictEqual(format("55512345678", false), "(555) 123-4567");
	assert.strictEqual(format("555-12", true), "55512");
});

test("All and None touch only the check boxes with the prefix", () => {
	const inputs = [{ type: "checkbox", id: "list_0" }, { type: "checkbox", id: "other_0" }, { type: "text", id: "list_x" }];
	const script = load({ document: { getElementsByTagName: () => inputs } });
	assert.strictEqual(script.CheckBoxListFilterCheckAll("list_"), false);
	assert.deepStrictEqual(inputs.map(i => i.checked), [true, undefined, undefined]);
	inputs[1].checked = true;
	assert.strictEqual(script.CheckBoxListFilterCheckNone("list_"), false);
	assert.deepStrictEqual(inputs.map(i => i.checked), [false, true, undefined]);
});

test("mailto address, popup features and confirmation", () => {
	const opened = [];
	const script = load({ window: { open: (...args) => opened.push(args) }, confirm: text => text == "yes" });
	const link = {};
	script.EmailHyperlinkMailOver(link, "example.com", "ann");
	assert.strictEqual(link.href, "mailto:ann@example.com");
	assert.strictEqual(script.PopupHyperlinkClick("p.aspx", 300, 200, true, ",resizable=yes,scrollbars=yes"), false);
	assert.deepStrictEqual(opened, [["p.aspx", "_blank", "width=300,height=200,resizable=yes,scrollbars=yes"]]);
	assert.strictEqual(script.ConfirmButtonClick({}, "yes"), true);
	assert.strictEqual(script.ConfirmButtonClick({}, "no"), false);
});

test("AutoResize fills the window from the element's position", () => {
	const element = { style: {}, getBoundingClientRect: () => ({ left: 10, top: 20 }) };
	const script = load({ window: { innerWidth: 800, innerHeight: 600 }, document: { getElementById: () => element } });
	script.AutoResize("panel", false, true, 5, 30);
	assert.deepStrictEqual(element.style, { height: "550px" });
	script.AutoResize("panel", true, false, 5, 30);
	assert.strictEqual(element.style.width, "785px");
});
