/*
 * Builds a lookup map from integer keys to MessageBinding objects, pairing each named member of a
 * ProtocolTable with a MessageHandler created from a member of this class. The single method reads
 * 205 table members, asks each for its key through GetKey, and stores a binding that holds that
 * same member together with its handler. Construction either completes with every line added or
 * stops at the first exception, and the half-filled local map is then simply dropped. The result
 * is a new instance on each call, so whoever calls the method owns the map it gets back.
 */
using System.Collections.Generic;

internal sealed partial class MessageRegistry
{
    /// <summary>
    /// The table must be non-null and fully populated before the call, since every line reads a
    /// member of it. Because the method is static, each handler name written below has to resolve
    /// to a static member reachable from this class. An instance method cannot be referenced here
    /// without an object, so the compiler would reject that line.
    /// </summary>
    private static Dictionary<int, MessageBinding> CreateBindings(ProtocolTable table)
    {
        // Capacity 256 is above the 205 bindings added below, so the dictionary never grows while
        // it is being filled. About 51 more lines fit before the first resize, and going past that
        // costs only a rehash, not correctness.
        Dictionary<int, MessageBinding> dictionary = new Dictionary<int, MessageBinding>(256);

        // Every line follows one pattern: the key is read from a table member, and the same member
        // is passed into the MessageBinding beside its handler. C# evaluates the key argument
        // before it builds the binding, so if GetKey throws, no binding exists for that line. For
        // example, if table.alj.GetKey() returned 7, a later lookup of 7 would yield the binding
        // holding table.alj and azv. The int is captured at this moment, so a different value that
        // GetKey might report later is not reflected in the map.
        dictionary.Add(table.alj.GetKey(), new MessageBinding(table.alj, new MessageHandler(azv)));
        // Dictionary.Add throws ArgumentException for a key that is already present, instead of
        // overwriting it the way the indexer would. If table.ani reported the same key as
        // table.alj, this line would throw and the whole build would be abandoned. Every member
        // listed must therefore yield a distinct key.
        dictionary.Add(table.ani.GetKey(), new MessageBinding(table.ani, new MessageHandler(azh)));
        // Keep the table member in the key expression and in the binding identical on each line.
        // Writing table.ajz.GetKey() with table.ajy in the binding would file one entry under
        // another's key, and nothing in this method checks that the two agree.
        dictionary.Add(table.ajz.GetKey(), new MessageBinding(table.ajz, new MessageHandler(bar)));
        dictionary.Add(table.amd.GetKey(), new MessageBinding(table.amd, new MessageHandler(bam)));
        dictionary.Add(table.alq.GetKey(), new MessageBinding(table.alq, new MessageHandler(bca)));
        dictionary.Add(table.ajf.GetKey(), new MessageBinding(table.ajf, new MessageHandler(azj)));
        dictionary.Add(table.ail.GetKey(), new MessageBinding(table.ail, new MessageHandler(bcn)));
        dictionary.Add(table.anm.GetKey(), new MessageBinding(table.anm, new MessageHandler(bcz)));
        dictionary.Add(table.ais.GetKey(), new MessageBinding(table.ais, new MessageHandler(bga)));
        dictionary.Add(table.aht.GetKey(), new MessageBinding(table.aht, new MessageHandler(bez)));
        dictionary.Add(table.aks.GetKey(), new MessageBinding(table.aks, new MessageHandler(bcj)));
        dictionary.Add(table.aos.GetKey(), new MessageBinding(table.aos, new MessageHandler(bfm)));
        dictionary.Add(table.amy.GetKey(), new MessageBinding(table.amy, new MessageHandler(ben)));
        dictionary.Add(table.ait.GetKey(), new MessageBinding(table.ait, new MessageHandler(bak)));
        dictionary.Add(table.aox.GetKey(), new MessageBinding(table.aox, new MessageHandler(baq)));
        dictionary.Add(table.ajt.GetKey(), new MessageBinding(table.ajt, new MessageHandler(bgp)));
        dictionary.Add(table.ajy.GetKey(), new MessageBinding(table.ajy, new MessageHandler(bag)));
        dictionary.Add(table.anq.GetKey(), new MessageBinding(table.anq, new MessageHandler(bdj)));
        dictionary.Add(table.aod.GetKey(), new MessageBinding(table.aod, new MessageHandler(bdf)));
        dictionary.Add(table.aho.GetKey(), new MessageBinding(table.aho, new MessageHandler(azl)));
        // Position in this list has no effect on lookups, because each key comes from GetKey
        // rather than from line order. Order matters only when keys collide: the later of the two
        // lines is the one that throws. Every line above it has already been added to a map that
        // is then discarded.
        dictionary.Add(table.ale.GetKey(), new MessageBinding(table.ale, new MessageHandler(azc)));
        dictionary.Add(table.akq.GetKey(), new MessageBinding(table.akq, new MessageHandler(bfe)));
        dictionary.Add(table.aow.GetKey(), new MessageBinding(table.aow, new MessageHandler(bbg)));
        dictionary.Add(table.amn.GetKey(), new MessageBinding(table.amn, new MessageHandler(bfy)));
        dictionary.Add(table.ajk.GetKey(), new MessageBinding(table.ajk, new MessageHandler(beu)));
        dictionary.Add(table.ahz.GetKey(), new MessageBinding(table.ahz, new MessageHandler(bbl)));
        dictionary.Add(table.aoj.GetKey(), new MessageBinding(table.aoj, new MessageHandler(bcd)));
        dictionary.Add(table.alo.GetKey(), new MessageBinding(table.alo, new MessageHandler(aza)));
        dictionary.Add(table.aom.GetKey(), new MessageBinding(table.aom, new MessageHandler(beh)));
        dictionary.Add(table.all.GetKey(), new MessageBinding(table.all, new MessageHandler(bce)));
        dictionary.Add(table.ahr.GetKey(), new MessageBinding(table.ahr, new MessageHandler(bfu)));
        dictionary.Add(table.aja.GetKey(), new MessageBinding(table.aja, new MessageHandler(bbr)));
        dictionary.Add(table.anr.GetKey(), new MessageBinding(table.anr, new MessageHandler(azp)));
        dictionary.Add(table.ajh.GetKey(), new MessageBinding(table.ajh, new MessageHandler(bgo)));
        dictionary.Add(table.ahw.GetKey(), new MessageBinding(table.ahw, new MessageHandler(bbm)));
        dictionary.Add(table.aih.GetKey(), new MessageBinding(table.aih, new MessageHandler(bfz)));
        dictionary.Add(table.any.GetKey(), new MessageBinding(table.any, new MessageHandler(ayz)));
        dictionary.Add(table.aki.GetKey(), new MessageBinding(table.aki, new MessageHandler(bco)));
        dictionary.Add(table.ajn.GetKey(), new MessageBinding(table.ajn, new MessageHandler(azg)));
        dictionary.Add(table.aii.GetKey(), new MessageBinding(table.aii, new MessageHandler(bdx)));
        dictionary.Add(table.ake.GetKey(), new MessageBinding(table.ake, new MessageHandler(bdk)));
        dictionary.Add(table.ahl.GetKey(), new MessageBinding(table.ahl, new MessageHandler(bdh)));
        dictionary.Add(table.aid.GetKey(), new MessageBinding(table.aid, new MessageHandler(bfq)));
        dictionary.Add(table.agr.GetKey(), new MessageBinding(table.agr, new MessageHandler(bgd)));
        dictionary.Add(table.amb.GetKey(), new MessageBinding(table.amb, new MessageHandler(azb)));
        dictionary.Add(table.aky.GetKey(), new MessageBinding(table.aky, new MessageHandler(bbh)));
        dictionary.Add(table.amu.GetKey(), new MessageBinding(table.amu, new MessageHandler(bdb)));
        dictionary.Add(table.akl.GetKey(), new MessageBinding(table.akl, new MessageHandler(bab)));
        dictionary.Add(table.ahf.GetKey(), new MessageBinding(table.ahf, new MessageHandler(bfp)));
        dictionary.Add(table.aig.GetKey(), new MessageBinding(table.aig, new MessageHandler(bby)));
        // The handler paired with an entry is fixed only by the name written on its line. Swapping
        // two handler names between lines still compiles as long as both convert to
        // MessageHandler, and each key would then reach the other's code.
        dictionary.Add(table.aml.GetKey(), new MessageBinding(table.aml, new MessageHandler(bcq)));
        dictionary.Add(table.amj.GetKey(), new MessageBinding(table.amj, new MessageHandler(bbn)));
        dictionary.Add(table.alv.GetKey(), new MessageBinding(table.alv, new MessageHandler(bat)));
        dictionary.Add(table.aoi.GetKey(), new MessageBinding(table.aoi, new MessageHandler(ban)));
        dictionary.Add(table.ahn.GetKey(), new MessageBinding(table.ahn, new MessageHandler(bgm)));
        dictionary.Add(table.amv.GetKey(), new MessageBinding(table.amv, new MessageHandler(azz)));
        dictionary.Add(table.alm.GetKey(), new MessageBinding(table.alm, new MessageHandler(azu)));
        dictionary.Add(table.ano.GetKey(), new MessageBinding(table.ano, new MessageHandler(bas)));
        dictionary.Add(table.akc.GetKey(), new MessageBinding(table.akc, new MessageHandler(ayx)));
        dictionary.Add(table.ajd.GetKey(), new MessageBinding(table.ajd, new MessageHandler(bcf)));
        dictionary.Add(table.ahd.GetKey(), new MessageBinding(table.ahd, new MessageHandler(azr)));
        dictionary.Add(table.aiv.GetKey(), new MessageBinding(table.aiv, new MessageHandler(bdg)));
        dictionary.Add(table.aim.GetKey(), new MessageBinding(table.aim, new MessageHandler(bbs)));
        dictionary.Add(table.alb.GetKey(), new MessageBinding(table.alb, new MessageHandler(bbf)));
        dictionary.Add(table.ajl.GetKey(), new MessageBinding(table.ajl, new MessageHandler(bcy)));
        dictionary.Add(table.aln.GetKey(), new MessageBinding(table.aln, new MessageHandler(bfo)));
        dictionary.Add(table.als.GetKey(), new MessageBinding(table.als, new MessageHandler(ayy)));
        dictionary.Add(table.ana.GetKey(), new MessageBinding(table.ana, new MessageHandler(bbt)));
        dictionary.Add(table.alh.GetKey(), new MessageBinding(table.alh, new MessageHandler(ber)));
        dictionary.Add(table.aoe.GetKey(), new MessageBinding(table.aoe, new MessageHandler(bau)));
        // GetKey runs exactly once per listed member on every call. Any cost or side effect it has
        // is therefore repeated 205 times per build, and again on each later call.
        dictionary.Add(table.aop.GetKey(), new MessageBinding(table.aop, new MessageHandler(bek)));
        dictionary.Add(table.agv.GetKey(), new MessageBinding(table.agv, new MessageHandler(azd)));
        dictionary.Add(table.aji.GetKey(), new MessageBinding(table.aji, new MessageHandler(bfl)));
        dictionary.Add(table.ajc.GetKey(), new MessageBinding(table.ajc, new MessageHandler(bbe)));
        dictionary.Add(table.aok.GetKey(), new MessageBinding(table.aok, new MessageHandler(bbk)));
        dictionary.Add(table.aog.GetKey(), new MessageBinding(table.aog, new MessageHandler(bad)));
        dictionary.Add(table.aje.GetKey(), new MessageBinding(table.aje, new MessageHandler(bae)));
        dictionary.Add(table.anl.GetKey(), new MessageBinding(table.anl, new MessageHandler(bbp)));
        dictionary.Add(table.ans.GetKey(), new MessageBinding(table.ans, new MessageHandler(azy)));
        dictionary.Add(table.ajs.GetKey(), new MessageBinding(table.ajs, new MessageHandler(azo)));
        dictionary.Add(table.akf.GetKey(), new MessageBinding(table.akf, new MessageHandler(baw)));
        dictionary.Add(table.agy.GetKey(), new MessageBinding(table.agy, new MessageHandler(bee)));
        dictionary.Add(table.ajm.GetKey(), new MessageBinding(table.ajm, new MessageHandler(bdm)));
        dictionary.Add(table.akj.GetKey(), new MessageBinding(table.akj, new MessageHandler(bcr)));
        dictionary.Add(table.amr.GetKey(), new MessageBinding(table.amr, new MessageHandler(bgh)));
        dictionary.Add(table.alg.GetKey(), new MessageBinding(table.alg, new MessageHandler(bav)));
        dictionary.Add(table.anp.GetKey(), new MessageBinding(table.anp, new MessageHandler(bfi)));
        dictionary.Add(table.agw.GetKey(), new MessageBinding(table.agw, new MessageHandler(bay)));
        dictionary.Add(table.akx.GetKey(), new MessageBinding(table.akx, new MessageHandler(azi)));
        dictionary.Add(table.ala.GetKey(), new MessageBinding(table.ala, new MessageHandler(bda)));
        // Creating a MessageHandler here only refers to the named member and does not call it. No
        // handler runs while the map is built, so nothing a handler does can affect construction.
        dictionary.Add(table.aku.GetKey(), new MessageBinding(table.aku, new MessageHandler(bft)));
        dictionary.Add(table.amc.GetKey(), new MessageBinding(table.amc, new MessageHandler(bdo)));
        dictionary.Add(table.akh.GetKey(), new MessageBinding(table.akh, new MessageHandler(bey)));
        dictionary.Add(table.alk.GetKey(), new MessageBinding(table.alk, new MessageHandler(bfg)));
        dictionary.Add(table.amf.GetKey(), new MessageBinding(table.amf, new MessageHandler(bch)));
        dictionary.Add(table.aiq.GetKey(), new MessageBinding(table.aiq, new MessageHandler(bcu)));
        dictionary.Add(table.akp.GetKey(), new MessageBinding(table.akp, new MessageHandler(bdu)));
        dictionary.Add(table.ahv.GetKey(), new MessageBinding(table.ahv, new MessageHandler(bgn)));
        dictionary.Add(table.ahj.GetKey(), new MessageBinding(table.ahj, new MessageHandler(bdz)));
        dictionary.Add(table.agt.GetKey(), new MessageBinding(table.agt, new MessageHandler(bbd)));
        dictionary.Add(table.aie.GetKey(), new MessageBinding(table.aie, new MessageHandler(bfw)));
        dictionary.Add(table.ain.GetKey(), new MessageBinding(table.ain, new MessageHandler(bbw)));
        dictionary.Add(table.aou.GetKey(), new MessageBinding(table.aou, new MessageHandler(bge)));
        dictionary.Add(table.aib.GetKey(), new MessageBinding(table.aib, new MessageHandler(bbb)));
        dictionary.Add(table.amm.GetKey(), new MessageBinding(table.amm, new MessageHandler(baf)));
        dictionary.Add(table.aol.GetKey(), new MessageBinding(table.aol, new MessageHandler(bbj)));
        dictionary.Add(table.ajj.GetKey(), new MessageBinding(table.ajj, new MessageHandler(beb)));
        dictionary.Add(table.alc.GetKey(), new MessageBinding(table.alc, new MessageHandler(bgt)));
        dictionary.Add(table.ajb.GetKey(), new MessageBinding(table.ajb, new MessageHandler(bgj)));
        dictionary.Add(table.aif.GetKey(), new MessageBinding(table.aif, new MessageHandler(bfx)));
        // Lookups in the returned map hash the int key directly. Finding a binding costs the same
        // wherever its line sits, and the length of this list affects only the one-time cost of
        // building the map.
        dictionary.Add(table.ajw.GetKey(), new MessageBinding(table.ajw, new MessageHandler(bes)));
        dictionary.Add(table.ali.GetKey(), new MessageBinding(table.ali, new MessageHandler(bew)));
        dictionary.Add(table.ann.GetKey(), new MessageBinding(table.ann, new MessageHandler(bex)));
        dictionary.Add(table.ang.GetKey(), new MessageBinding(table.ang, new MessageHandler(bff)));
        dictionary.Add(table.alf.GetKey(), new MessageBinding(table.alf, new MessageHandler(bgr)));
        dictionary.Add(table.ajx.GetKey(), new MessageBinding(table.ajx, new MessageHandler(bei)));
        dictionary.Add(table.akk.GetKey(), new MessageBinding(table.akk, new MessageHandler(bgg)));
        dictionary.Add(table.anb.GetKey(), new MessageBinding(table.anb, new MessageHandler(bbv)));
        dictionary.Add(table.ahg.GetKey(), new MessageBinding(table.ahg, new MessageHandler(bdy)));
        dictionary.Add(table.akd.GetKey(), new MessageBinding(table.akd, new MessageHandler(bfr)));
        dictionary.Add(table.anw.GetKey(), new MessageBinding(table.anw, new MessageHandler(bea)));
        dictionary.Add(table.ahc.GetKey(), new MessageBinding(table.ahc, new MessageHandler(bfn)));
        dictionary.Add(table.amh.GetKey(), new MessageBinding(table.amh, new MessageHandler(bef)));
        dictionary.Add(table.aju.GetKey(), new MessageBinding(table.aju, new MessageHandler(azw)));
        dictionary.Add(table.aor.GetKey(), new MessageBinding(table.aor, new MessageHandler(bct)));
        dictionary.Add(table.aly.GetKey(), new MessageBinding(table.aly, new MessageHandler(azt)));
        dictionary.Add(table.ags.GetKey(), new MessageBinding(table.ags, new MessageHandler(bgf)));
        dictionary.Add(table.agx.GetKey(), new MessageBinding(table.agx, new MessageHandler(bbx)));
        dictionary.Add(table.aik.GetKey(), new MessageBinding(table.aik, new MessageHandler(bgc)));
        dictionary.Add(table.air.GetKey(), new MessageBinding(table.air, new MessageHandler(bem)));
        // A table member that is null when its line runs fails with a NullReferenceException at
        // the GetKey call, before Add is reached. The same happens on the very first line if the
        // table itself is null.
        dictionary.Add(table.alt.GetKey(), new MessageBinding(table.alt, new MessageHandler(bev)));
        dictionary.Add(table.ahm.GetKey(), new MessageBinding(table.ahm, new MessageHandler(aze)));
        dictionary.Add(table.ahx.GetKey(), new MessageBinding(table.ahx, new MessageHandler(bck)));
        dictionary.Add(table.agp.GetKey(), new MessageBinding(table.agp, new MessageHandler(bej)));
        dictionary.Add(table.ami.GetKey(), new MessageBinding(table.ami, new MessageHandler(bdn)));
        dictionary.Add(table.aiu.GetKey(), new MessageBinding(table.aiu, new MessageHandler(bfb)));
        dictionary.Add(table.ahq.GetKey(), new MessageBinding(table.ahq, new MessageHandler(bfv)));
        dictionary.Add(table.aic.GetKey(), new MessageBinding(table.aic, new MessageHandler(beo)));
        dictionary.Add(table.ahy.GetKey(), new MessageBinding(table.ahy, new MessageHandler(bep)));
        dictionary.Add(table.aiz.GetKey(), new MessageBinding(table.aiz, new MessageHandler(bcl)));
        // Removing a line leaves that entry's key absent from the map, so a lookup for it finds no
        // binding and does not fall back to another handler. A table member with no line here is
        // never read and so is never registered.
        dictionary.Add(table.amg.GetKey(), new MessageBinding(table.amg, new MessageHandler(beg)));
        dictionary.Add(table.ajq.GetKey(), new MessageBinding(table.ajq, new MessageHandler(bgi)));
        dictionary.Add(table.anj.GetKey(), new MessageBinding(table.anj, new MessageHandler(bdd)));
        dictionary.Add(table.ahs.GetKey(), new MessageBinding(table.ahs, new MessageHandler(bdr)));
        dictionary.Add(table.agu.GetKey(), new MessageBinding(table.agu, new MessageHandler(bcc)));
        dictionary.Add(table.akt.GetKey(), new MessageBinding(table.akt, new MessageHandler(bde)));
        dictionary.Add(table.ajr.GetKey(), new MessageBinding(table.ajr, new MessageHandler(bap)));
        dictionary.Add(table.aiw.GetKey(), new MessageBinding(table.aiw, new MessageHandler(bax)));
        dictionary.Add(table.anf.GetKey(), new MessageBinding(table.anf, new MessageHandler(bfj)));
        dictionary.Add(table.akg.GetKey(), new MessageBinding(table.akg, new MessageHandler(baj)));
        dictionary.Add(table.aot.GetKey(), new MessageBinding(table.aot, new MessageHandler(azn)));
        dictionary.Add(table.anz.GetKey(), new MessageBinding(table.anz, new MessageHandler(bcm)));
        dictionary.Add(table.ank.GetKey(), new MessageBinding(table.ank, new MessageHandler(bdc)));
        dictionary.Add(table.ajp.GetKey(), new MessageBinding(table.ajp, new MessageHandler(bdq)));
        dictionary.Add(table.aia.GetKey(), new MessageBinding(table.aia, new MessageHandler(bbq)));
        dictionary.Add(table.ahh.GetKey(), new MessageBinding(table.ahh, new MessageHandler(bgs)));
        dictionary.Add(table.aka.GetKey(), new MessageBinding(table.aka, new MessageHandler(bcs)));
        dictionary.Add(table.ahe.GetKey(), new MessageBinding(table.ahe, new MessageHandler(bbo)));
        dictionary.Add(table.ahi.GetKey(), new MessageBinding(table.ahi, new MessageHandler(bgq)));
        dictionary.Add(table.ald.GetKey(), new MessageBinding(table.ald, new MessageHandler(bfh)));
        dictionary.Add(table.aip.GetKey(), new MessageBinding(table.aip, new MessageHandler(bed)));
        dictionary.Add(table.anc.GetKey(), new MessageBinding(table.anc, new MessageHandler(bfc)));
        dictionary.Add(table.alw.GetKey(), new MessageBinding(table.alw, new MessageHandler(azq)));
        dictionary.Add(table.agq.GetKey(), new MessageBinding(table.agq, new MessageHandler(bbc)));
        dictionary.Add(table.aoo.GetKey(), new MessageBinding(table.aoo, new MessageHandler(azm)));
        dictionary.Add(table.akr.GetKey(), new MessageBinding(table.akr, new MessageHandler(bdw)));
        dictionary.Add(table.aoh.GetKey(), new MessageBinding(table.aoh, new MessageHandler(azf)));
        dictionary.Add(table.aiy.GetKey(), new MessageBinding(table.aiy, new MessageHandler(azx)));
        dictionary.Add(table.ahk.GetKey(), new MessageBinding(table.ahk, new MessageHandler(bbi)));
        dictionary.Add(table.amw.GetKey(), new MessageBinding(table.amw, new MessageHandler(azk)));
        // Keys are plain ints, and the dictionary accepts any value, zero and negatives included.
        // Only uniqueness among these lines matters, not the range of the values.
        dictionary.Add(table.akz.GetKey(), new MessageBinding(table.akz, new MessageHandler(bfk)));
        dictionary.Add(table.alu.GetKey(), new MessageBinding(table.alu, new MessageHandler(bba)));
        dictionary.Add(table.amp.GetKey(), new MessageBinding(table.amp, new MessageHandler(baz)));
        dictionary.Add(table.aoa.GetKey(), new MessageBinding(table.aoa, new MessageHandler(bfs)));
        dictionary.Add(table.amk.GetKey(), new MessageBinding(table.amk, new MessageHandler(beq)));
        dictionary.Add(table.aof.GetKey(), new MessageBinding(table.aof, new MessageHandler(bcp)));
        dictionary.Add(table.ajo.GetKey(), new MessageBinding(table.ajo, new MessageHandler(bdl)));
        dictionary.Add(table.ame.GetKey(), new MessageBinding(table.ame, new MessageHandler(bgb)));
        dictionary.Add(table.amo.GetKey(), new MessageBinding(table.amo, new MessageHandler(bec)));
        dictionary.Add(table.agz.GetKey(), new MessageBinding(table.agz, new MessageHandler(ayw)));
        dictionary.Add(table.ahp.GetKey(), new MessageBinding(table.ahp, new MessageHandler(bfa)));
        dictionary.Add(table.ako.GetKey(), new MessageBinding(table.ako, new MessageHandler(bah)));
        dictionary.Add(table.ajg.GetKey(), new MessageBinding(table.ajg, new MessageHandler(azs)));
        dictionary.Add(table.ams.GetKey(), new MessageBinding(table.ams, new MessageHandler(bgl)));
        dictionary.Add(table.alx.GetKey(), new MessageBinding(table.alx, new MessageHandler(bci)));
        dictionary.Add(table.aoc.GetKey(), new MessageBinding(table.aoc, new MessageHandler(bbu)));
        dictionary.Add(table.akw.GetKey(), new MessageBinding(table.akw, new MessageHandler(bal)));
        dictionary.Add(table.aha.GetKey(), new MessageBinding(table.aha, new MessageHandler(bdi)));
        dictionary.Add(table.ahb.GetKey(), new MessageBinding(table.ahb, new MessageHandler(bao)));
        dictionary.Add(table.aob.GetKey(), new MessageBinding(table.aob, new MessageHandler(bcx)));
        // A new message needs one more line of the same form, with its own table member and
        // handler. It gives the same map wherever it is placed, as long as its key differs from
        // all the keys already added.
        dictionary.Add(table.alr.GetKey(), new MessageBinding(table.alr, new MessageHandler(bai)));
        dictionary.Add(table.amz.GetKey(), new MessageBinding(table.amz, new MessageHandler(bcv)));
        dictionary.Add(table.aix.GetKey(), new MessageBinding(table.aix, new MessageHandler(bfd)));
        dictionary.Add(table.akn.GetKey(), new MessageBinding(table.akn, new MessageHandler(bdt)));
        dictionary.Add(table.anx.GetKey(), new MessageBinding(table.anx, new MessageHandler(bdv)));
        dictionary.Add(table.aov.GetKey(), new MessageBinding(table.aov, new MessageHandler(bdp)));
        dictionary.Add(table.anh.GetKey(), new MessageBinding(table.anh, new MessageHandler(bel)));
        dictionary.Add(table.alp.GetKey(), new MessageBinding(table.alp, new MessageHandler(bcw)));
        dictionary.Add(table.akv.GetKey(), new MessageBinding(table.akv, new MessageHandler(bcg)));
        dictionary.Add(table.amq.GetKey(), new MessageBinding(table.amq, new MessageHandler(bgk)));
        dictionary.Add(table.alz.GetKey(), new MessageBinding(table.alz, new MessageHandler(baa)));
        dictionary.Add(table.akb.GetKey(), new MessageBinding(table.akb, new MessageHandler(bbz)));
        dictionary.Add(table.aoy.GetKey(), new MessageBinding(table.aoy, new MessageHandler(bac)));
        dictionary.Add(table.aoq.GetKey(), new MessageBinding(table.aoq, new MessageHandler(bcb)));
        // Once this final Add succeeds, the map holds exactly one binding per line above, 205 in
        // all. None are skipped or merged, because Add either inserts or throws.
        dictionary.Add(table.anv.GetKey(), new MessageBinding(table.anv, new MessageHandler(bet)));
        // A second call builds a separate map and reads every table member and key again. Each
        // binding is newly created, so changes made to one returned map do not appear in another.
        return dictionary;
    }
}
