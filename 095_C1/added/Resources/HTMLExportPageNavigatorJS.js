// The page navigator: its buttons and page box show page curPage of minPage..maxPage (globals written by the filter).
function showPage(n) {
  n = Math.max(minPage, Math.min(maxPage, n));
  var page = document.getElementById('page' + curPage);
  if (page) page.className = '';
  curPage = n;
  page = document.getElementById('page' + n);
  if (page) page.className = 'current';
  document.getElementById('navPageNum').value = n;
  document.getElementById('navFirst').disabled = document.getElementById('navPrev').disabled = n <= minPage;
  document.getElementById('navNext').disabled = document.getElementById('navLast').disabled = n >= maxPage;
}
function navFirst() { showPage(minPage); }
function navPrev() { showPage(curPage - 1); }
function navNext() { showPage(curPage + 1); }
function navLast() { showPage(maxPage); }
function navMove(input) {
  var n = parseInt(input.value, 10);
  showPage(isNaN(n) ? curPage : n);
}
document.addEventListener('DOMContentLoaded', function () { showPage(curPage); });
