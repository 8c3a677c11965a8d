// The table of contents: the "+" link (or a double click on the caption) opens or folds an entry's child list.
function toggleTocChildren(a) {
  var li = a.parentNode;
  var list = li.getElementsByTagName('ul')[0];
  var open = list.style.display == 'none';
  list.style.display = open ? '' : 'none';
  li.getElementsByClassName('toggleTocChildren')[0].innerHTML = open ? '-' : '+';
}
