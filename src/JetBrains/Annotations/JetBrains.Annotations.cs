using System;

// ReSharper disable once CheckNamespace
namespace JetBrains.Annotations {
  /// <summary>
  /// Indicates that marked element should be localized or not
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)] 
  public sealed class LocalizationRequiredAttribute : Attribute {
    /// <summary>
    /// Initializes new instance of LocalizationRequiredAttribute
    /// </summary>
    /// <param name="required">
    /// <c>true</c> if element should be localized; otherwise, <c>false</c>.
    /// </param>
    public LocalizationRequiredAttribute(bool required) {
      // The flag is read by the analysis tool; the attribute itself does nothing at run time.
      Required = required;
    }

    /// <summary>
    /// Is true if element should be localized
    /// </summary>
    [UsedImplicitly]
    public bool Required { get; set; }

    /// <inheritdoc />
    public override bool Equals(object obj) {
      // Only Required is compared, so two instances with the same flag are equal.
      var attribute = obj as LocalizationRequiredAttribute;
      return attribute != null && attribute.Required == Required;
    }

    /// <inheritdoc />
    public override int GetHashCode() { return base.GetHashCode(); }
  }

  /// <summary>
  /// Indicates that the marked method builds a string by a format pattern
  /// and (optional) arguments.
  /// </summary>
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false,
    Inherited = true)]
  public sealed class StringFormatMethodAttribute : Attribute {
    /// <summary>
    /// Initializes new instance of StringFormatMethodAttribute
    /// </summary>
    /// <param name="formatParameterName">Specifies name of format parameter</param>
    public StringFormatMethodAttribute(string formatParameterName) {
      // The value must match the name of the method's format parameter exactly, or the tool cannot
      // find it.
      FormatParameterName = formatParameterName;
    }

    /// <summary>
    /// Gets format parameter name
    /// </summary>
    [UsedImplicitly]
    public string FormatParameterName { get; private set; }
  }

  /// <summary>
  /// Indicates that the function argument should be the name of one of
  /// the parameters of the calling method
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class InvokerParameterNameAttribute : Attribute {}

  /// <summary>
  /// Indicates that the marked method is an assertion method
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class AssertionMethodAttribute : Attribute {}

  /// <summary>
  /// When applied to a parameter of a method, 
  /// indicates that the method will be terminated if matching argument is passed
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class AssertionConditionAttribute : Attribute {
    /// <summary>
    /// Initializes the attribute instance.
    /// </summary>
    /// <param name="conditionType">Condition type.</param>
    public AssertionConditionAttribute(AssertionConditionType conditionType) {
      // ConditionType says which argument value makes the marked method stop, so the tool can
      // assume that value is ruled out afterwards.
      ConditionType = conditionType;
    }

    /// <summary>
    /// Condition type
    /// </summary>
    public AssertionConditionType ConditionType { get; private set; }
  }

  /// <summary>
  /// Indicates that the marked method unconditionally terminates control flow execution.
  /// For example, it could unconditionally throw exception
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class TerminatesProgramAttribute : Attribute {}

  /// <summary>
  /// Indicates that types marked with the annotated attribute should be
  /// inheritors of the specified type
  /// </summary>
  [BaseTypeRequired(typeof (Attribute))]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  public sealed class BaseTypeRequiredAttribute : Attribute {
    /// <summary>
    /// Initializes the attribute instance
    /// </summary>
    /// <param name="baseType">Base type.</param>
    public BaseTypeRequiredAttribute(Type baseType) {
      // A single base type is stored as a one-element array; this class is itself marked to
      // require Attribute as base, so types it marks must be attributes.
      BaseTypes = new[] {baseType};
    }

    /// <summary>
    /// Base type
    /// </summary>
    public Type[] BaseTypes { get; private set; }
  }

  /// <summary>
  /// Indicates that the entity marked with this attribute is used implicitly
  /// (it could be constructed/used anywhere from code)
  /// Should be used on types and their members to prevent "unused" warnings
  /// </summary>
  /// <remarks>
  /// Can be applied to:
  /// <list type="bullet">
  /// <item><description>types</description></item>
  /// <item><description>constructor</description></item>
  /// <item><description>methods</description></item>
  /// <item><description>static fields and properties</description></item>
  /// </list>
  /// </remarks>
  [MeansImplicitUse]
  public sealed class PublicAPIAttribute : Attribute {
    /// <summary>
    /// Initializes the attribute instance.
    /// </summary>
    public PublicAPIAttribute() {}

    /// <summary>
    /// Initializes the attribute instance.
    /// </summary>
    /// <param name="comment">Comment for the marked entity.</param>
    public PublicAPIAttribute(string comment) {}
  }

  /// <summary>
  /// Indicates that the marked parameter is used only during the call
  /// of the method and is not stored for later use.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
  public sealed class InstantHandleAttribute : Attribute {}

  /// <summary>
  /// Indicates that the method does not make any visible state changes,
  /// or has side effect of a certain type, defined by comment or attribute value
  /// </summary>
  /// <remarks>
  /// Can be applied to:
  /// <list type="bullet">
  /// <item><description>method</description></item>
  /// </list>
  /// </remarks>
  [AttributeUsage(AttributeTargets.Method, Inherited = true)]
  public sealed class PureAttribute : Attribute {}

  // ASP.NET MVC attributes

  /// <summary>
  /// Indicates that value of annotated element should be MVC master page name. 
  /// Incorrect value will be greeded
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcMasterAttribute : Attribute {}

  /// <summary>
  /// Indicates that value of annotated element should be MVC model type
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcModelTypeAttribute : Attribute {}

  /// <summary>
  /// Indicates that value of annotated element should be MVC partial view name.
  /// Incorrect value will be greeded
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute {}

  /// <summary>
  /// Indicates that MVC controller action that works with MVC viewdata object with annotated element.
  /// Will greed field access operations with incorrect names
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
  public sealed class AspMvcSupressViewErrorAttribute : Attribute {}

  /// <summary>
  /// Indicates that value of annotated element should be MVC template name.
  /// Incorrect value will be greeded
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class AspMvcTemplateAttribute : Attribute {}

  /// <summary>
  /// Indicates that value of annotated element should be MVC view name.
  /// Incorrect value will be greeded
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
  public sealed class AspMvcViewAttribute : PathReferenceAttribute {}

  /// <summary>
  /// Indicates that value of annotated element should be razor section name
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
  public sealed class RazorSectionAttribute : Attribute {}
}
