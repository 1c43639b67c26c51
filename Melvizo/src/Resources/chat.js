// Appends one line to the chat history; Chat.Append calls it through InvokeScript.
// id is the sender's label, already HTML-encoded: empty when the previous sender writes again,
// blank when there is none, and "1" for the "last message sent at" line. message is HTML
// (encoded text, breaks, links and smiley images). self marks the user's own lines. The other
// arguments are always false and not used here.
function AppendMessage(id, message, a3, a4, self, a6, a7) {
    var line = document.createElement("div");
    line.className = self ? "message self" : "message";
    if (id == "1") {
        line.className += " sentat";
    } else if (id.replace(/\s/g, "") != "") {
        var sender = document.createElement("div");
        sender.className = "sender";
        sender.innerHTML = id;
        line.appendChild(sender);
    }
    var text = document.createElement("div");
    text.className = "text";
    text.innerHTML = message;
    line.appendChild(text);
    document.body.appendChild(line);
}
