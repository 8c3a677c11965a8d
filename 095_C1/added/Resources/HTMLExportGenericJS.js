// Every HTML export: the document's links call navigate with a page id ("pageN") or a bookmark id.
// With the page navigator (showPage) the page holding the target is shown first.
function navigate(id) {
  var e = document.getElementById(id);
  if (!e) return;
  if (window.showPage) {
    for (var p = e; p; p = p.parentNode) {
      if (p.tagName == 'SECTION') { showPage(parseInt(p.id.substring(4), 10)); break; }
    }
  }
  e.scrollIntoView();
}
