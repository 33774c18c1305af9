// Stand-in for the in-house framework (Tjt): the browser side of the theming components (scroll lock, media queries, popovers).
window.tjtUi = (() => {
    let locks = 0;
    const queries = new Map();
    let nextId = 0;
    return {
        // Counts open dialogs, drawers and overlays; the page does not scroll while any is open.
        lockScroll(on) {
            locks = Math.max(0, locks + (on ? 1 : -1));
            document.body.style.overflow = locks > 0 ? 'hidden' : '';
        },
        // Watches a media query; the component's OnMediaChanged gets every change. Returns { id, matches }.
        matchMedia(component, query) {
            const list = window.matchMedia(query);
            const listener = e => component.invokeMethodAsync('OnMediaChanged', e.matches).catch(() => { });
            list.addEventListener('change', listener);
            queries.set(++nextId, () => list.removeEventListener('change', listener));
            return { id: nextId, matches: list.matches };
        },
        unmatchMedia(id) {
            queries.get(id)?.();
            queries.delete(id);
        },
        // Places a fixed popover at its anchor (below it, or over its top-left corner moved by offsetY) and keeps it on screen.
        place(anchor, popover, below, offsetY) {
            if (!anchor || !popover) return;
            const rects = [...anchor.children].map(c => c.getBoundingClientRect()).filter(r => r.width || r.height);
            const r = rects.length ? rects.reduce((a, b) => ({
                left: Math.min(a.left, b.left), top: Math.min(a.top, b.top), bottom: Math.max(a.bottom, b.bottom)
            })) : anchor.getBoundingClientRect();
            const w = popover.offsetWidth, h = popover.offsetHeight;
            let top = (below ? r.bottom : r.top) + offsetY;
            if (top + h > window.innerHeight) top = Math.max(0, r.top - h);
            popover.style.top = top + 'px';
            popover.style.left = Math.max(0, Math.min(r.left, window.innerWidth - w)) + 'px';
            popover.style.visibility = 'visible';
        },
        // Calls the component's Close on the next scroll of the page.
        closeOnScroll(component) {
            window.addEventListener('scroll', () => component.invokeMethodAsync('Close').catch(() => { }), { once: true, capture: true });
        }
    };
})();
