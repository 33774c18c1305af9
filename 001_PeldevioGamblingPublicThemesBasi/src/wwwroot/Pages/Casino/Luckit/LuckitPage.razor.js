// The Luckit page's module. The widget script that the page loads first (the URL the load-game call
// returns) defines window.Luckit; init hands it the session token, the game code and the language,
// and the widget draws itself into the page's magicwin_container element.
export function init(token, game, lang) {
    window.Luckit.init(token, game, lang);
}
