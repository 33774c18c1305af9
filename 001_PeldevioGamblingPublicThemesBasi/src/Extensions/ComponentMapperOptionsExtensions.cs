/*
 * Extension methods register and resolve payment and game components on an IComponentMapper by
 * string key. A payment component can be registered under a plain name or under a name joined to a
 * PaymentAction. GetPayment first tries the action-specific key and then falls back to the plain
 * name.
 */
using System;

using Microsoft.AspNetCore.Components;

using Tjt.AspNetCore.WebAssembly.Theming.Components; using Tjt.AspNetCore.Components; using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Extensions;

public static class ComponentMapperOptionsExtensions
{
    public static void RegisterPayment<TComponent>(this IComponentMapper mapper, string name)
        where TComponent : IComponent
    {
        mapper.Register<TComponent>(name);
    }
    
    public static void RegisterPayment<TComponent>(this IComponentMapper mapper, string name, PaymentAction action)
        where TComponent : IComponent
    {
        // The key joins the name and the action's string form with an underscore, so "Card" with
        // an action value of Deposit becomes "Card_Deposit".
        mapper.Register<TComponent>($"{name}_{action}");
    }
    
    public static void RegisterGame<TComponent>(this IComponentMapper mapper, string name)
        where TComponent : IComponent
    {
        mapper.Register<TComponent>(name);
    }

    public static Type GetPayment(this IComponentMapper mapper, string name, global::Tjt.Payment.Gateway.WebAssembly.PaymentAction action)
    {
        // The same composite key as the action overload of RegisterPayment; the lookup must build
        // it in exactly the same way to find those registrations.
        var t = mapper.GetImplementation($"{name}_{action}");

        if (t is not null)
        {
            return t;
        }
        
        // If neither key is registered, this returns whatever GetImplementation returns for a
        // missing name.
        return mapper.GetImplementation(name);
    }
}
