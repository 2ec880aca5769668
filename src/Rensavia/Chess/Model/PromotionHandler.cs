/*
 * Declares a parameterless delegate type whose invocation returns a System.Type value.
 */
using System;

namespace Rensavia.Chess.Model
{
    public delegate Type PromotionHandler();

}
