/*
 * Checks the DN parser: finding the parent, checking ancestry when RDNs are separated by commas or
 * semicolons with any spacing or case, and rejecting text that is not a distinguished name.
 */
using System;
using ZenlaDex.DirectoryServices;
using Xunit;

namespace Client.Tests.Base
{
    public class DistinguishedNameTests
    {
        [Fact]
        public void ParsesADistinguishedNameIntoItsParentsAndRdns()
        {
            var dn = new DN("ou=dev, ou=Test; dc=Local");

            // The expected parent drops the first RDN and compares equal even though its case and
            // spacing differ.
            Assert.True(new DN("OU=test,DC=local").Equals(dn.GetParent()));
            Assert.True(dn.HasParent(new DN("dc=local")));
            // A DN is not counted as its own parent.
            Assert.False(dn.HasParent(dn));
        }

        [Fact]
        public void FindsTheParentAfterTheFirstRdnWhateverItsSeparator()
        {
            var dn = new DN("ou=dev; ou=Test, dc=Local");

            Assert.True(new DN("OU=test,DC=local").Equals(dn.GetParent()));
            // xdc=local has a different attribute type from dc=local, so it is not a parent.
            Assert.False(new DN("ou=dev,xdc=local").HasParent(new DN("dc=local")));
        }

        [Fact]
        public void RejectsTextThatIsNoDistinguishedName()
        {
            Assert.Throws<ArgumentException>(() => new DN("no equals sign"));
            // An empty RDN between two commas makes the text invalid.
            Assert.False(DN.IsValidDn("cn=a,,dc=b"));
            Assert.True(DN.IsValidDn("cn=a,dc=b"));
        }
    }
}
