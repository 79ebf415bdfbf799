/*
 * Supplies a fixed array of effect types, in a set order, for an editor to offer. The three
 * grouping effects (parallelizer, sequence, chooser) sit among the plain effects, and an effect
 * type is listed only if it is added here.
 */
using System;

namespace ObneZa.FxSystem
{
    public class EditorEffects
    {
        /// <summary>
        /// A new array is built on every call, so a caller may change the result without affecting
        /// later calls.
        /// </summary>
        public static Type[] GetEditorEffects()
        {
            return new Type[] {
                typeof(FxPrefabPickup), 
                typeof(FxPrefabGeneric2D), 
                typeof(FxSpeechBubble), 
                typeof(FxApplyItemForce), 
                typeof(FxBitmap2D), 
                typeof(FxParticle), 
                typeof(FxSound), 
                typeof(FxText2D),
                typeof( EffectParallelizer ), 
                typeof( EffectSequence ), 
                typeof( EffectChooser ), 
                typeof( FxSpriteAffector ), 
                typeof( FxObjectHighLight ), 
                typeof( FxChapterTitle ),
                typeof( FxCutscene ) };
        }
    }
}
