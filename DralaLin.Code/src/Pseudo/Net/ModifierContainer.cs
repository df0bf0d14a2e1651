namespace DralaLin.Code.Pseudo.Net {
    /// <summary>
    /// Groups one setting of each modifier kind as public mutable fields.
    /// </summary>
    internal class ModifierContainer {
        /// <summary>
        /// Has no initializer, so it holds the enum's default value.
        /// </summary>
        public OperatorModifier opmod;
        public FieldModifier fmod = FieldModifier.None;
        public InheritanceModifiers imods = InheritanceModifiers.None;
        public MemberScopeModifier mmod = MemberScopeModifier.None;
        public OperationModifier omod = OperationModifier.None;
        /// <summary>
        /// Starts at Value rather than None.
        /// </summary>
        public ParameterModifier pmod = ParameterModifier.Value;
        public VisibilityModifiers vmods = VisibilityModifiers.None;
    }
}
