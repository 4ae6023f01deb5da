#!/usr/bin/env python3
"""Recompute the EXCLUDED block of csproj files: exclude first-commit .cs files that fail to compile, to a fixpoint.
Usage: exclude.py [--keep] proj.csproj [...]   (run from the repo root; projects in dependency order)
Errors in files that are NOT first-commit files are printed and stop the run (fix your own code)."""
import os, re, subprocess, sys
keep = '--keep' in sys.argv
projs = [p for p in sys.argv[1:] if not p.startswith('--')]
root = subprocess.run(['git','rev-parse','--show-toplevel'],capture_output=True,text=True).stdout.strip()
first = subprocess.run(['git','rev-list','--max-parents=0','HEAD'],capture_output=True,text=True,cwd=root).stdout.split()[-1]
firstfiles = set(subprocess.run(['git','ls-tree','-r','--name-only',first],capture_output=True,text=True,cwd=root).stdout.split('\n'))
ERR = re.compile(r'^(.*?\.cs)\((\d+),(\d+)\): error (CS\d+): (.*?) \[(.*?\.csproj)\]$')
def read_block(proj):
    s = open(proj).read()
    m = re.search(r'  <!-- BEGIN EXCLUDED.*?-->\n(.*?)  <!-- END EXCLUDED -->', s, re.S)
    return s, m
def write_excl(proj, excl):
    s, m = read_block(proj)
    d = os.path.dirname(os.path.abspath(proj))
    body = ''
    if excl:
        body = '  <ItemGroup>\n' + ''.join('    <Compile Remove="%s" /> <!-- %s -->\n' % (os.path.relpath(f, d), r.replace('--','-')) for f, r in sorted(excl.items())) + '  </ItemGroup>\n'
    s = s[:m.start(1)] + body + s[m.end(1):]
    open(proj, 'w').write(s)
def current(proj):
    s, m = read_block(proj)
    d = os.path.dirname(os.path.abspath(proj))
    return {os.path.normpath(os.path.join(d, a)): b for a, b in re.findall(r'<Compile Remove="(.*?)" /> <!-- (.*?) -->', m.group(1))}
for proj in projs:
    proj = os.path.abspath(proj)
    if re.search(r'^(<<<<<<<|=======|>>>>>>>)', open(proj).read(), re.M):
        print('CONFLICT MARKERS in', proj, '- resolve them first'); sys.exit(1)
    excl = current(proj) if keep else {}
    for it in range(60):
        write_excl(proj, excl)
        r = subprocess.run(['dotnet','build',proj,'-nologo','-v:q','-clp:NoSummary','-p:BuildProjectReferences=false' if it else '-p:BuildProjectReferences=true'],capture_output=True,text=True)
        errs = [ERR.match(l.strip()) for l in r.stdout.split('\n')]
        errs = [e for e in errs if e and os.path.abspath(e.group(6)) == proj]
        other = [l for l in r.stdout.split('\n') if ' error ' in l and not ERR.match(l.strip())]
        if 'error MSB' in r.stdout:
            print([l for l in r.stdout.split('\n') if 'error MSB' in l][:3]); sys.exit(1)
        if not errs:
            if other: print('\n'.join(sorted(set(other))[:20]))
            break
        new = {}
        for e in errs:
            f = os.path.normpath(e.group(1)); rel = os.path.relpath(f, root)
            if rel not in firstfiles:
                print('ERROR in new file:', e.group(0)); sys.exit(1)
            if f not in excl and f not in new:
                msg = re.sub(r' \(are you missing.*', '', e.group(5))
                new[f] = '%s %s' % (e.group(4), msg[:110])
        excl.update(new)
        print('%s: pass %d, +%d excluded (%d)' % (os.path.basename(proj), it, len(new), len(excl)), flush=True)
    write_excl(proj, excl)
