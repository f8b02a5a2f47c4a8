using System;
using System.Collections.Generic;

namespace elnovik
{
    public class AccountHead : cslib.Account
    {
        public DateTime logoffTime;
        public Account.AccountState accountState;
        /// <summary>
        /// Starts as an empty string rather than null, like nickname.
        /// </summary>
        public String name = "";
        public String nickname = "";

        /// <summary>
        /// The id is passed straight to the base account.
        /// </summary>
        public AccountHead(uint _id)
            : base(_id)
        { }

        /// <summary>
        /// A head is only the summary the server lists before login: there is nothing to query.
        /// </summary>
        protected override void Query(Dictionary<int, List<object>> dict)
        { }

        protected override void QueryFull()
        { }
    }
}
