// The page functions the app calls by name through JS interop.

// Scrolls the element's content sideways by `step` pixels every `interval` ms, starting over at the end.
window.startSliding = (selector, step, interval) => {
    const el = document.querySelector(selector);
    if (!el) return;
    window.stopSliding(selector);
    el.dataset.sliding = setInterval(() => {
        el.scrollLeft = el.scrollLeft + el.clientWidth >= el.scrollWidth ? 0 : el.scrollLeft + step;
    }, interval);
};

window.stopSliding = (selector) => {
    const el = document.querySelector(selector);
    if (el && el.dataset.sliding) { clearInterval(+el.dataset.sliding); delete el.dataset.sliding; }
};

window.clipboardCopy = {
    copyText: async (text) => {
        try { await navigator.clipboard.writeText(text); return true; } catch { return false; }
    }
};

// Downloads a file from the url under the file name; false when the server has no such file.
window.download = async (url, fileName) => {
    const response = await fetch(url);
    if (!response.ok) return false;
    const link = document.createElement('a');
    link.href = URL.createObjectURL(await response.blob());
    link.download = fileName;
    link.click();
    URL.revokeObjectURL(link.href);
    return true;
};

// Makes the iframe as tall as the document it shows (same origin only).
window.iframeResize = (id) => {
    const frame = document.getElementById(id);
    if (!frame) return false;
    try { frame.style.height = frame.contentWindow.document.body.scrollHeight + 'px'; return true; } catch { return false; }
};

window.postIframeMessage = (id, message, targetOrigin) => {
    const frame = document.getElementById(id);
    if (frame && frame.contentWindow) frame.contentWindow.postMessage(message, targetOrigin);
};

// A plain stand-in: there is no live chat service here.
window.openLiveChat = () => console.info('Live chat is not available.');
