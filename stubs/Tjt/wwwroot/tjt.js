// Stand-in for the in-house framework (Tjt): browser side of IJSRunner, IResizeListener and the scroll manager.
window.tjt = (() => {
    const listeners = new Map();
    let nextId = 0;
    const windowSize = () => ({ width: window.innerWidth, height: window.innerHeight });
    // Calls fn at most once per ms milliseconds, and once more after the last event.
    const throttle = (fn, ms) => {
        let last = 0, timer;
        return () => {
            clearTimeout(timer);
            const wait = ms - (Date.now() - last);
            if (wait <= 0) { last = Date.now(); fn(); }
            else timer = setTimeout(() => { last = Date.now(); fn(); }, wait);
        };
    };
    const listen = (target, event, handler) => {
        target.addEventListener(event, handler, { passive: true });
        listeners.set(++nextId, () => target.removeEventListener(event, handler));
        return nextId;
    };
    return {
        windowSize,
        matchMedia: query => window.matchMedia(query).matches,
        onResize: (receiver, reportRate) =>
            listen(window, 'resize', throttle(() => receiver.invokeMethodAsync('OnResized', windowSize()).catch(() => { }), reportRate)),
        // Reports the box of the first child of the scrolled element ("window" scrolls the body).
        onScroll: (receiver, target, reportRate) => {
            const element = target === 'window' ? document.body : document.querySelector(target);
            return listen(target === 'window' ? window : element, 'scroll', throttle(() => {
                const r = (element.firstElementChild ?? element).getBoundingClientRect();
                receiver.invokeMethodAsync('OnScrolled', { top: r.top, left: r.left, width: r.width, height: r.height }).catch(() => { });
            }, reportRate));
        },
        off: id => { listeners.get(id)?.(); listeners.delete(id); },
        addClass: (selector, cssClass) => document.querySelectorAll(selector).forEach(e => e.classList.add(cssClass)),
        removeClass: (selector, cssClass) => document.querySelectorAll(selector).forEach(e => e.classList.remove(cssClass)),
        loadScript: url => new Promise((resolve, reject) => {
            if ([...document.scripts].some(s => s.src === new URL(url, document.baseURI).href)) return resolve();
            const script = document.createElement('script');
            script.src = url;
            script.onload = () => resolve();
            script.onerror = () => reject(new Error('Could not load ' + url));
            document.head.appendChild(script);
        })
    };
})();
