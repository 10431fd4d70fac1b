/*
 * Tests the order code model against one fixed set of option lists. A typed code is split into
 * per-field option indexes, those indexes are set back as the selections to rebuild the same code,
 * and single texts are checked against a field's list. Each case builds a fresh object through
 * Make, so no selection carries over.
 */
using ObjectTypeWizardREX;
using Xunit;

namespace REX521.Tests
{
	/// <summary>
	/// The rules of the wizard's order code model: field validity, fields from a typed code, the code built.
	/// </summary>
	public class OrderNumberTests
	{
		private static OrderNumber Make()
		{
			OrderNumber orderNumber = new OrderNumber();
			// The lists come in this argument order, which differs from the code's field order:
			// IED names, power supply, revision, optical connector, hardware type, configuration
			// names, rear communication, display language, configuration revision.
			orderNumber.SetIdentityStrings(
				new[] { "REX521_Basic_B01", "REX521_Medium_M02", "REX521_High_H05" },
				new[] { "H", "L" },
				new[] { "C", "E", "G" },
				new[] { "P", "G" },
				new[] { "B", "M", "H" },
				new[] { "B01", "M02", "H05" },
				new[] { "S", "L" },
				new[] { "FI", "SE", "DE" },
				new[] { "D", "E", "F", "G" });
			return orderNumber;
		}

		/// <summary>
		/// Code positions are revision, hardware, power supply, optical connector, rear
		/// communication, three characters of configuration name, configuration revision and two of
		/// language. In the first row E is index 1 of C,E,G, G is 3 of D,E,F,G and DE is 2 of
		/// FI,SE,DE.
		/// </summary>
		[Theory]
		[InlineData("EMLGLM02GDE", "1 1 1 1 1 1 3 2")]
		[InlineData("GHH", "2 2 0 0 0 0 0 0")] // fields past the end stay at the first option
		[InlineData("EMLGLM0", "1 1 1 1 1 0 0 0")] // the configuration name needs all three characters
		[InlineData("EMLGLM02GD", "1 1 1 1 1 1 3 0")] // the language needs both characters
		[InlineData("EXLGLZZZGDE", "1 0 1 1 1 0 3 2")] // unknown codes select the first option
		public void A_typed_code_selects_the_fields(string code, string expected)
		{
			int[] comboSelect;
			Make().GetComboSelectFromString(code, out comboSelect);
			Assert.Equal(expected, string.Join(" ", comboSelect));
		}

		[Fact]
		public void The_code_is_built_from_the_selections_in_field_order()
		{
			OrderNumber orderNumber = Make();
			int[] s;
			orderNumber.GetComboSelectFromString("GHLPSH05EFI", out s);
			orderNumber.Revision = s[0];
			orderNumber.TypeOfHardware = s[1];
			orderNumber.PowerSupply = s[2];
			orderNumber.OpticalConnector = s[3];
			orderNumber.RearCommunication = s[4];
			orderNumber.ConfigurationNames = s[5];
			orderNumber.ConfigurationRevision = s[6];
			orderNumber.DisplayLanguage = s[7];
			// The typed code has no IED part, so the IED selection is set by hand; index 1 is
			// REX521_Medium_M02.
			orderNumber.IEDType = 1;
			Assert.Equal("GHLPSH05EFI", orderNumber.Get());
		}

		// CheckFieldValidity answers true for a text that is NOT in the field's list.
		[Theory]
		[InlineData(OrderNumber.FieldType.IED, "REX521_Medium_M02", false)]
		[InlineData(OrderNumber.FieldType.IED, "REX521_High_H01", true)]
		[InlineData(OrderNumber.FieldType.Revision, "G", false)]
		[InlineData(OrderNumber.FieldType.Revision, "D", true)]
		[InlineData(OrderNumber.FieldType.TypeOfHardware, "H", false)]
		[InlineData(OrderNumber.FieldType.TypeOfHardware, "L", true)]
		[InlineData(OrderNumber.FieldType.PowerSupply, "L", false)]
		[InlineData(OrderNumber.FieldType.PowerSupply, "M", true)]
		[InlineData(OrderNumber.FieldType.OpticalConnector, "P", false)]
		[InlineData(OrderNumber.FieldType.OpticalConnector, "S", true)]
		[InlineData(OrderNumber.FieldType.ConfigurationName, "H05", false)]
		[InlineData(OrderNumber.FieldType.ConfigurationName, "H5", true)]
		[InlineData(OrderNumber.FieldType.RearCommunication, "S", false)]
		[InlineData(OrderNumber.FieldType.RearCommunication, "P", true)]
		[InlineData(OrderNumber.FieldType.DisplayLanguage, "FI", false)]
		[InlineData(OrderNumber.FieldType.DisplayLanguage, "fi", true)]
		[InlineData(OrderNumber.FieldType.ConfigurationRevision, "D", false)]
		[InlineData(OrderNumber.FieldType.ConfigurationRevision, "C", true)]
		public void A_field_is_invalid_when_its_list_lacks_the_text(OrderNumber.FieldType field, string text, bool invalid)
		{
			// Matching is exact and case-sensitive per these rows: "fi" and "H5" count as invalid
			// though "FI" and "H05" are listed.
			Assert.Equal(invalid, Make().CheckFieldValidity(field, text));
		}
	}
}
