/*
 * Exercises the provider calls on packets whose rows are lines joined by \n. Each test uses its
 * own provider name because the service shares providers across every session.
 */
using System;
using Xunit;

namespace KAcRequiBD.Tests
{
    public class ProviderTests : ServerTest
    {
        public ProviderTests(Server server) : base(server)
        {
        }

        [Fact]
        public void ReadsAProvidersNamesParamsRecordsAndRow()
        {
            KAcRequi requi = LoggedIn("ana");
            object owner = null;
            int errors, records;
            requi.AS_ApplyUpdates("LEER", "a\nb\nc", 0, out errors, ref owner);
            Assert.Contains("LEER", ((string)requi.AS_GetProviderNames()).Split('\n'));
            // The service answers AS_GetParams with the provider's row count: 3 for "a\nb\nc".
            Assert.Equal(3, requi.AS_GetParams("LEER", ref owner));
            // A null command and a single Params value; Params comes back cleared.
            object parameters = 5;
            // Count 2 takes the first two rows, and records reports how many were returned.
            Assert.Equal("a\nb", requi.AS_GetRecords("LEER", 2, out records, 0, null, ref parameters, ref owner));
            Assert.Equal(2, records);
            Assert.Equal("", parameters);
            // Rows are indexed from 0, so index 1 gives "b".
            Assert.Equal("b", requi.AS_RowRequest("LEER", 1, 0, ref owner));
        }

        [Fact]
        public void WritesToAProviderExecutesAndSendsDataRequests()
        {
            KAcRequi requi = LoggedIn("ana");
            object owner = null, parameters = null;
            int errors, records;
            // The service returns null, which the bridge is expected to hand back as DBNull.Value.
            Assert.Equal(DBNull.Value, requi.AS_ApplyUpdates("ESCRIBIR", "x\ny\nx", 0, out errors, ref owner));
            Assert.Equal(0, errors);
            // Removes every row equal to the command text, so both "x" rows go and only "y" is
            // left.
            requi.AS_Execute("ESCRIBIR", "x", ref parameters, ref owner);
            Assert.Equal("y", requi.AS_GetRecords("ESCRIBIR", -1, out records, 0, "", ref parameters, ref owner));
            // DBNull.Value is expected to arrive as one item, as with Generic, so the service
            // counts 1.
            Assert.Equal(1, requi.AS_DataRequest("ESCRIBIR", DBNull.Value));
            Assert.Equal(2, requi.AS_DataRequest("ESCRIBIR", new object[] { "a", "b" }));
        }
    }
}
