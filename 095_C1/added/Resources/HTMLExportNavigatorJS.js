// The navigator's << / >> link folds its panel away and back.
function toggleNavigator(a) {
  var nav = document.getElementById('navigator');
  var collapsed = nav.className != 'collapsed';
  nav.className = collapsed ? 'collapsed' : '';
  a.innerHTML = collapsed ? '&gt;&gt;' : '&lt;&lt;';
}
