namespace ZenlaDex.Data
{
    /// <summary>
    /// A business rule known by its name; two rules with the same name are the same rule.
    /// </summary>
    public class BusinessRule
    {
        public BusinessRule(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override bool Equals(object obj)
        {
            BusinessRule other = obj as BusinessRule;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
