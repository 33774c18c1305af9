// Stand-in for the public package BrowserInterop (not served here): forwards window "message" events to .NET.
const listeners = new Map();
let nextId = 0;

export function onMessage(receiver) {
    const handler = e => receiver.invokeMethodAsync('OnMessage', { origin: e.origin, data: e.data }).catch(() => { });
    window.addEventListener('message', handler);
    listeners.set(++nextId, handler);
    return nextId;
}

export function offMessage(id) {
    window.removeEventListener('message', listeners.get(id));
    listeners.delete(id);
}
